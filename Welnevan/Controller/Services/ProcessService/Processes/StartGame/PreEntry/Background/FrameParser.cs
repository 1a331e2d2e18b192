/*
 * Builds a tile frame from a 3×3 occupancy grid. Parse collects the names of the child objects
 * that should be shown, then activates every direct child of the given object whose name is in
 * that set and deactivates all the others. The Top, Bottom, Left and Right pieces follow cells
 * [1,0], [1,2], [0,1] and [2,1], so the first index runs left to right and the second runs top to
 * bottom. The grid must be at least 3×3.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Background
{
  public class FrameParser : IFrameParser
  {
    /// <summary>
    /// Reused across calls; Parse clears it at the end so one frame's names never carry into the
    /// next.
    /// </summary>
    private readonly HashSet<string> activeSet = new HashSet<string>();
    public const string BottomLight = "BottomLight";
    public const string BottomDark = "BottomDark";
    public const string A = "A";
    public const string B = "B";
    public const string C = "C";
    public const string D = "D";
    public const string E = "E";
    public const string F = "F";
    public const string G = "G";
    public const string H = "H";
    public const string I = "I";
    public const string DL = "DL";
    public const string CL = "CL";
    public const string EL = "EL";
    public const string BL = "BL";
    public const string FL = "FL";
    public const string GL = "GL";
    public const string IL = "IL";
    public const string TOP = "Top";
    public const string LEFT = "Left";
    public const string RIGHT = "Right";
    public const string BOTTOM = "Bottom";

    /// <summary>
    /// The steps only add names to a set, so their order does not matter and duplicate additions
    /// are harmless.
    /// </summary>
    public void Parse(GameObject go, bool isDark, bool[,] array)
    {
      SetBottomComponent(isDark, array);
      SetLeftShadows(array);
      SetBottomShadows(array);
      SetRightShadows(array);
      SetAdditionalFrame(array);


      for (var i = 0; i < go.transform.childCount; i++)
      {
        var child = go.transform.GetChild(i);
        // Children are matched by exact name, so a child whose name is not one of the constants is
        // always hidden.
        child.gameObject.SetActive(activeSet.Contains(child.name));
      }

      activeSet.Clear();
    }

    /// <summary>
    /// Runs only when the left cell is set. With the top-left cell also set it adds CL, plus EL or
    /// DL depending on the top cell. Otherwise it adds GL. FL and BL are added when both
    /// bottom-left and bottom cells are set.
    /// </summary>
    private void SetLeftShadows(bool[,] array)
    {
      if (!array[0, 1])
      {
        return;
      }

      if (array[0, 0])
      {
        activeSet.Add(CL);
        activeSet.Add(array[1, 0] ? EL : DL);
      }
      else
      {
        activeSet.Add(GL);
      }

      if (array[0, 2] && array[1, 2])
      {
        activeSet.Add(FL);
        activeSet.Add(BL);
      }
    }

    /// <summary>
    /// Picks exactly one bottom piece when the bottom cell is set. Both bottom corners set gives A,
    /// only bottom-left gives I, only bottom-right gives IL, and neither gives H.
    /// </summary>
    private void SetBottomShadows(bool[,] array)
    {
      if (!array[1, 2])
      {
        return;
      }

      if (array[0, 2] && array[2, 2])
      {
        activeSet.Add(A);
      }
      else if (array[0, 2])
      {
        activeSet.Add(I);
      }
      else if (array[2, 2])
      {
        activeSet.Add(IL);
      }
      else
      {
        activeSet.Add(H);
      }
    }

    /// <summary>
    /// Mirrors SetLeftShadows using the right column. Right plus top-right adds C, plus E or D
    /// depending on the top cell. A right cell without top-right adds G. F and B are added when
    /// bottom-right and bottom are set.
    /// </summary>
    private void SetRightShadows(bool[,] array)
    {
      if (!array[2, 1])
      {
        return;
      }

      if (array[2, 0])
      {
        activeSet.Add(C);
        activeSet.Add(array[1, 0] ? E : D);
      }
      else
      {
        activeSet.Add(G);
      }

      if (array[2, 2] && array[1, 2])
      {
        activeSet.Add(F);
        activeSet.Add(B);
      }
    }

    /// <summary>
    /// Adds a single bottom background piece, dark or light, whenever the bottom cell is set.
    /// </summary>
    private void SetBottomComponent(bool isDark, bool[,] array)
    {
      if (array[1, 2])
      {
        activeSet.Add(isDark ? BottomDark : BottomLight);
      }
    }

    private void SetAdditionalFrame(bool[,] array)
    {
      if (array[1, 0])
      {
        activeSet.Add(TOP);
      }

      if (array[1, 2])
      {
        activeSet.Add(BOTTOM);
      }

      if (array[0, 1])
      {
        activeSet.Add(LEFT);
      }

      if (array[2, 1])
      {
        activeSet.Add(RIGHT);
      }
    }
  }
}
