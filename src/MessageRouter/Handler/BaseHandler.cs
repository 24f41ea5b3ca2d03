using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.Logger;
using System.Runtime.Versioning;

namespace Torritix.SupportAssist.Client.MessageRouter.Handler
{
    [SupportedOSPlatform("windows")]
    public abstract class BaseHandler : IBaseHandler
    {
        /// <summary>
        /// Gets the message router.
        /// </summary>
        /// <value>
        /// The message router.
        /// </value>
        public IMessageRouterManager MessageRouter { get; set; }

        /// <summary>
        /// Gets or sets the received internal command.
        /// </summary>
        /// <value>
        /// The received internal command.
        /// </value>
        public BaseCommand ReceivedInternalCommand { get; set; }

        /// <summary>
        /// Gets or sets the received external command.
        /// </summary>
        /// <value>
        /// The received external command.
        /// </value>
        public BaseModel ReceivedExternalCommand { get; set; }

        /// <summary>
        /// Gets or sets the received internal response.
        /// </summary>
        /// <value>
        /// The received internal response.
        /// </value>
        public MessageResponse ReceivedInternalResponse { get; set; }

        /// <summary>
        /// Logger class instance
        /// </summary>
        private readonly ILogger Logger = LogManager.GetLogger(typeof(BaseHandler));

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseHandler"/> class.
        /// </summary>
        /// <param name="messageRouterManager">The MessageRouterManager.</param>
        protected BaseHandler(IMessageRouterManager messageRouterManager)
        {
            this.MessageRouter = messageRouterManager;

        }

        /// <summary>
        /// Invokes a command.
        /// </summary>
        /// <param name="message">The command.</param>
        public virtual void Invoke(BaseCommand message)
        {
            // Each Invoke overload sets exactly one of the three received properties and clears
            // the other two. A handler can therefore tell which kind of message arrived by the one
            // that is not null. An override that skips the base call keeps the previous message's
            // values.
            this.ReceivedInternalCommand = message;
            this.ReceivedExternalCommand = null;
            this.ReceivedInternalResponse = null;
        }

        /// <summary>
        /// Invokes a command.
        /// </summary>
        /// <param name="message">The message.</param>
        public virtual void Invoke(BaseModel message)
        {
            this.ReceivedInternalCommand = null;
            this.ReceivedExternalCommand = message;
            this.ReceivedInternalResponse = null;
        }

        /// <summary>
        /// Invokes a command.
        /// </summary>
        /// <param name="message">The command.</param>
        public virtual void Invoke(MessageResponse message)
        {
            this.ReceivedInternalCommand = null;
            this.ReceivedExternalCommand = null;
            this.ReceivedInternalResponse = message;
        }

        /// <summary>
        /// Sends the message to external client.
        /// </summary>
        /// <param name="message">The message.</param>
        public void SendAckMessageToExternalClient(BaseModel message)
        {
            // Failures here, including a null request reaching GetDefaultResponse, are logged and
            // not rethrown, so a failed ack never stops the caller.
            try
            {
                this.MessageRouter.SendMessageToExternalClient(GetDefaultResponse(message));
            }
            catch (Exception ex)
            {
                this.Logger.Error("Error occurred while sending ack message : " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the ack message on error to external client.
        /// </summary>
        /// <param name="originalRequest">The original request.</param>
        public void SendAckMessageOnErrorToExternalClient(BaseModel originalRequest)
        {
            // Nothing is sent for a null request or for one that did not ask for an ack.
            if (originalRequest != null && originalRequest.MetaData.AckRequired)
            {
                BaseModel response = GetDefaultResponse(originalRequest);
                // The default response reports success, so the status is cleared here to report
                // the failure instead.
                response.MessageHeader.Status = false;
                this.MessageRouter.SendMessageToExternalClient(response);
            }
        }

        /// <summary>
        /// Gets the default response to be sent for a request.
        /// </summary>
        /// <param name="message">The request message.</param>
        /// <returns>The default response for the received request.</returns>
        public static BaseModel GetDefaultResponse(BaseModel message)
        {
            // The response mirrors the request so the client can match it. Source and target are
            // swapped, and the sequence number, message ID, command and version are copied. The
            // signature is left empty because SendMessageToExternalClient fills it from the
            // target's session. AckRequired is false so a response never asks for an ack itself.
            // The request's MetaData and MessageHeader must not be null.
            return new BaseModel
            {
                MetaData = new MetaData
                {
                    Source = message.MetaData.Target,
                    Target = message.MetaData.Source,
                    SequenceNumber = message.MetaData.SequenceNumber,
                    SessionSignature = string.Empty,
                    Version = message.MetaData.Version,
                    MessageType = EMessageType.Response,
                    AckRequired = false
                },
                MessageHeader = new MessageHeader
                {
                    MessageID = message.MessageHeader.MessageID,
                    Command = message.MessageHeader.Command,
                    Status = true
                }
            };
        }

    }
}
