/*
 * Answers one yes-or-no question: whether delivery is allowed right now.
 */
namespace Welnevan.Controller.Services.AwsService.Firehose.Policy
{
	public interface IDeliveryPolicy
	{
		bool IsAllowed ();
	}
}
