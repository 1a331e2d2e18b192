/*
 * AcceptAll takes no arguments; its outcome is reported through the OnCompleted event with a
 * RequestResult.
 */
using System;
using Welnevan.Model;

namespace Welnevan.Controller.Services.RequestService.Helper
{
	public interface IRequestHelper
	{
		event Action<RequestResult> OnCompleted;
		void AcceptAll();
	}
}
