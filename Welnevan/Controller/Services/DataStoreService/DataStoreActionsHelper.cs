/*
 * Turns named player actions into IDataStoreService.Action calls, each made of an integer value
 * and an ordered context. The first context item is a fixed category such as "lives", "window",
 * "DailySpin" or "payment". The caller's strings follow in argument order. Most methods send value
 * 0; only Lives(type, value) and Requests pass a caller's number.
 */
using Welnevan.Model;
using System;

namespace Welnevan.Controller.Services.DataStoreService {
    public class DataStoreActionHelper : IDataStoreActionHelper {
        private readonly IDataStoreService Service;

        public DataStoreActionHelper(IDataStoreService service)
        {
            Service = service;
        }
        public void Lives(String type) {
            Lives(type, 0);
        }
        public void Lives(String type, int value) {
            Send(value, "lives", type);
        }

		/// <summary>
		/// Unlike Lives(string, int), this overload takes two strings and sends both after "lives"
		/// with value 0.
		/// </summary>
		public void Lives (string eventName, string type) {
			Send (0, "lives", eventName, type);
		}

		public void Window (String type, String action) {
			Send (0, "window", type, action);
		}

		public void Window (string eventName, string type, string action) {
			Send (0, "window", eventName, type, action);
		}

		public void Loading (String type) {
			Send (0, "loading", type);
		}

        public void Requests(int value) {
            Send(value, "requests");
        }

        public void Spin(String type) {
            Send(0, "DailySpin", type);
        }

        public void Spin(String type, String eventName) {
            Send(0, "DailySpin", type, eventName);
        }

        public void Payment(String type, String eventName) {
            Send(0, "payment", type, eventName);
        }

        /// <summary>
        /// params packs the category and strings into one array in call order. For example,
        /// Window("a", "b") sends 0 with ["window", "a", "b"].
        /// </summary>
        private void Send(int value, params object[] context) {
            Service.Action(value, context);
        }
    }
}
