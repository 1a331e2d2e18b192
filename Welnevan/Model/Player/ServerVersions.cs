/*
 * Server-sent versions, with a flag marking whether they were synchronized.
 */
using Welnevan.Model.Game;
using Welnevan.Controller.Services;

namespace Welnevan.Model.Player {
	public class ServerVersions : Versions {

		public bool synchronized;
		
	}
}
