/*
 * Contract that inspects a BaseModel message and returns a yes-or-no decision on needed action.
 */
using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.MessageRouter.Handler
{
    public interface IAckActionRequired
    {
        bool CheckForActionNeeded(BaseModel message);
    }
}
