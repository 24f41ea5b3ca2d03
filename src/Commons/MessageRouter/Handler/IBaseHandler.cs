/*
 * Contract with three Invoke overloads, one each for BaseCommand, BaseModel and MessageResponse
 * messages, chosen by argument type.
 */
using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.MessageRouter.Handler
{
    public interface IBaseHandler
    {
        void Invoke(BaseCommand message);

        void Invoke(BaseModel message);

        void Invoke(MessageResponse message);
    }
}
