/*
 * Wraps Cognito setup: Init takes a region and identity pool id, and the other calls build configs
 * and the manager, add logins when missing, open datasets through handlers, and Wipe.
 */
using Amazon;

using Welnevan.Controller.Services.AwsService.Cognito;

namespace Welnevan.Controller.Services.AwsService.Wrapper
{
	public interface IAwsWrapper
	{
		string IdentityId { get; }

		void Init (RegionEndpoint regionEndpoint, string identityPoolId);

		void CreateConfigsAndManager ();

		void AddLoginIfNotExists (string provider, string accessToken);

		void OpenOrCreateDataset (IDatasetHandler handler);

		void Wipe ();
	}
}
