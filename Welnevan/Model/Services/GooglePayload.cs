/*
 * Holds a json string and its signature as plain fields.
 */
using UnityEngine;

namespace Welnevan.Model.Services
{
	public class GooglePayload
	{
		public string json;
		public string  signature;
	}
}
