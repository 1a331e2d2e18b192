/*
 * Message center popup that removes entries by id and sends a reply or an accept for a request.
 */
using Welnevan.Model.Social;

namespace Welnevan.View
{
    public interface IMessageCenterPopup : IBaseCarPopup
    {
	    void Remove(string id);
	    void SendReply(IRequestModel model);
	    void SendAccept(IRequestModel model);
    }
}
