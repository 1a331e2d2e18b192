/*
 * Qualification state with a requirement check, Qualify and Stop, an IsQualified flag, and events
 * for qualification and group assignment.
 */
using System;

namespace Welnevan.Controller.Services.StarRaceService
{
	public interface IStarRaceQualifier
	{
		event Action OnQualified;
		event Action OnGroupAssigned;
		bool IsQualified { get; }

		bool HasMetRequirements();
		void Qualify();
		void Stop();
	}
}
