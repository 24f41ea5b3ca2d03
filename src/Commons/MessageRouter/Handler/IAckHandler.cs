/*
 * Contract that takes a BaseModel message and acknowledges it, returning nothing.
 */
using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.MessageRouter.Handler
{
    public interface IAckHandler
    {
        void Ack(BaseModel data);
    }
}
