/*
 * An Initializable service that takes DataStoreEvent records through Send without exposing
 * credentials or delivery details.
 */
using Welnevan.Controller.Services.DataStoreService;
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.AwsService
{
	public interface IAwsFirehoseService : Initializable
	{
		void Send (DataStoreEvent data);
	}
}
