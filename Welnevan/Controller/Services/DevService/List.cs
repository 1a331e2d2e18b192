using System.Collections.Generic;

namespace Welnevan.Controller.Services.DevService {

  /// <summary>Helpers for the dev menu's lists.</summary>
  public static class List {

    /// <summary>Adds the item to the list unless the list holds it already.</summary>
    public static void AddIfNotPresent<T>(List<T> list, T item) {
      // Uses Equals, so an item equal by value is skipped. The check takes linear time.
      if (!list.Contains(item)) {
        list.Add(item);
      }
    }
  }
}
