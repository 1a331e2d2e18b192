/*
 * A counter that raises OnUnlocked whenever Decrease brings Value to exactly zero. Increase never
 * raises it, and Value may drop below zero.
 */
using System;

namespace Welnevan.Controller.Utils.Locker {
	public class Locker : ILocker {

		public int Value { get; private set; }

		public event Action OnUnlocked;

		public void Decrease(string source = "") {
			Value--;
			if (IsUnlocked()) {
				OnUnlocked?.Invoke();
			}
		}

		public void Increase(string source = "") {
			Value++;
		}

		public bool IsUnlocked() {
			return Value == 0;
		}
	}
}
