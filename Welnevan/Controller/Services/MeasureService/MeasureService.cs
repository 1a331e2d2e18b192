/*
 * Times named spans against one stopwatch started at construction. Start stores the elapsed
 * milliseconds, and Finish subtracts them and drops the entry. The enum-keyed pair works only
 * while a source is set and reports to analytics. The string-keyed pair ignores the source and
 * writes to the Unity log.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Welnevan.Controller.Services.MeasureService
{
	/// <summary>
	/// Measures duration between two different events
	/// for example: switch scene or animate screen
	///
	/// Sends measured parameters to analytics as design event
	/// </summary>
	public class MeasureService : IMeasureService
	{
		private readonly ICarServices Services;
		
		private readonly Stopwatch Stopwatch;
		private MeasureSource source;

		public Dictionary<MeasureType, long> MeasureTypeToMiliseconds = new Dictionary<MeasureType, long>();
		public Dictionary<string, long> TypeToMiliseconds = new Dictionary<string, long>();

		public MeasureService(ICarServices services)
		{
			Services = services;
			
			Stopwatch = new Stopwatch();
			Stopwatch.Start();
		}
		public void SetSource(MeasureSource value)
		{
			// Changing the source discards unfinished enum measurements, so a span started under
			// one source is never reported under another.
			if (source != value)
			{
				MeasureTypeToMiliseconds.Clear();
			}

			source = value;
		}

		public void Start(MeasureType measureType)
		{
			if (source == MeasureSource.None)
				return;
			
			// A repeated Start keeps the first timestamp, and a Finish without a Start does
			// nothing.
			if (!MeasureTypeToMiliseconds.ContainsKey(measureType))
				MeasureTypeToMiliseconds.Add(measureType, Stopwatch.ElapsedMilliseconds);
		}

		public void Finish(MeasureType measureType, bool result = true)
		{
			if (source == MeasureSource.None)
				return;
			
			if (MeasureTypeToMiliseconds.ContainsKey(measureType))
			{
				var start = MeasureTypeToMiliseconds[measureType];
				MeasureTypeToMiliseconds.Remove(measureType);

				// A span started at 1200 ms and finished at 1650 ms gives 450.
				var timeSpan = Stopwatch.ElapsedMilliseconds - start;
									
				Services.AnalyticsService.DesignEvent(timeSpan, "Measure", source, measureType, result);
			}
		}

		public void Start(string measureType)
		{
			if (!TypeToMiliseconds.ContainsKey(measureType))
				TypeToMiliseconds.Add(measureType, Stopwatch.ElapsedMilliseconds);
		}

		public void Finish(string measureType)
		{
			if (TypeToMiliseconds.ContainsKey(measureType))
			{
				var start = TypeToMiliseconds[measureType];
				TypeToMiliseconds.Remove(measureType);
				UnityEngine.Debug.Log(measureType + " done in " + (Stopwatch.ElapsedMilliseconds - start) + " ms");
			}
		}
	}
}
