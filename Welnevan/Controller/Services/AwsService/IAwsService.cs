/*
 * An Initializable AWS service that signals initialization and Facebook login through events. It
 * exposes the Cognito identity id, an IsInitialized flag and the game state dataset handler, and
 * adds a Facebook token.
 */
using System;

using Welnevan.Controller.Services.AwsService.Cognito;
using Welnevan.Controller.Services.AwsService.Wrapper;
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.AwsService

{
	public interface IAwsService : Initializable
	{
		event Action OnInitialized;
        event Action OnFacebookLogedIn;

		IDatasetHandler GameStateHandler { get; }

		bool IsInitialized { get; }

		string IdentityId { get; }

		void AddFacebookToken ();
	}
}
