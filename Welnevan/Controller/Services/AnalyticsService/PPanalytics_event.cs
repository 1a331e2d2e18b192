namespace Welnevan.Controller.Services.AnalyticsService
{
	/// <summary>Values of the data-store action events (IDataStoreService.Action).</summary>
	public static class PPanalytics_event
	{
		/// <summary>
		/// Nested so the constant reads PPanalytics_event.Projection.Invite.
		/// </summary>
		public static class Projection
		{
			/// <summary>The invite window was opened (the shop's invite slot sends the same action with 0).</summary>
			public const int Invite = 0;
		}
	}
}
