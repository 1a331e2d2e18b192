/*
 * Holds a list of event strings that starts empty; List allows duplicate entries.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Services
{
	public class OneTimeFunnelModel
	{
		public List<string> events = new List<string>();
	}
}
