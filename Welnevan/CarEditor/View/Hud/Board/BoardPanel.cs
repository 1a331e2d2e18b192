/*
 * Keeps a grid of field views in step with the board data that the editor service holds under this
 * panel's board id. At construction the grid is built from the stored fields, or as an 8 by 8
 * default when none are stored. Every grid change goes through ExecuteAction, which adds or
 * removes field views and, for most actions, their model entries, then calls Refresh to recompute
 * cell size, position and content. The elements list and the columns and rows counts are shared
 * state, and Refresh relies on the counts matching the grid. Fields are looked up by a key formed
 * as x, an underscore, then y.
 */
using Welnevan.CarEditor.Controller;
using Welnevan.CarEditor.Services.Boards.Finder;
using Welnevan.CarEditor.Services.Boards.Modifiers;
using Welnevan.Model.Game.Board;
using Welnevan.View;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.CarEditor.View.Hud.Board
{
    public class BoardPanel : BaseGui, IBoardPanel
    {
        /// <summary>
        /// Side length used by RESET, so a fresh board has 8 columns and 8 rows.
        /// </summary>
        private const int START_DIMENSION = 8;

        private readonly IEditorController controller;
        /// <summary>
        /// Views currently shown. GetFieldElement searches this list linearly, so its order does
        /// not matter.
        /// </summary>
        private readonly List<BoardFieldElement> elements;
        /// <summary>
        /// Grid width and height. New edge cells take the current count as their index before the
        /// count is increased.
        /// </summary>
        private int columns;
        private int rows;
        private readonly int boardId;

        public Modifiable Modifier { get; set; }

        public ISeedFinder SeedFinder { get; private set; }

        public int BoardId => boardId;

        public BoardPanel(GameObject panel, int boardId, IEditorController controller, ISeedFinder seedFinder) : base(controller.Services.AudioService)
        {
            SeedFinder = seedFinder;

            go = panel;
            this.boardId = boardId;
            this.controller = controller;
            this.elements = new List<BoardFieldElement>();
            // Chooses between rebuilding stored fields and starting fresh. BoardData must be
            // available from the service here, since IsBoardEmpty reads it.
            ExecuteAction(IsBoardEmpty() ? BoardPanelActionType.RESET : BoardPanelActionType.CREATE_FROM_DATA);
        }

        /// <summary>
        /// Fetched from the service on every access rather than cached, so each use sees the
        /// service's current board.
        /// </summary>
        public BoardData BoardData
        {
            get
            {
                return controller.Services.BoardEditorService.GetBoard(boardId);
            }
        }

        public void ExecuteAction(BoardPanelActionType type)
        {
            switch (type)
            {
                case BoardPanelActionType.REFRESH:
                    Refresh();
                    return;
                case BoardPanelActionType.RESET:
                    // RESET removes both views and model fields before creating fresh ones.
                    RemoveFieldsViewAndModel();
                    CreateBoard(START_DIMENSION, START_DIMENSION);
                    return;
                case BoardPanelActionType.ADD_ROW:
                    AddRow();
                    return;
                case BoardPanelActionType.REMOVE_ROW:
                    RemoveRow();
                    return;
                case BoardPanelActionType.ADD_COLUMN:
                    AddColumn();
                    return;
                case BoardPanelActionType.REMOVE_COLUMN:
                    RemoveColumn();
                    return;
                case BoardPanelActionType.CREATE_FROM_DATA:
                    // Only views are cleared here, so the stored fields survive and are rebuilt.
                    RemoveFieldsView();
                    CreateBoardFromData();
                    return;
                default: return;
            }
        }

        /// <summary>
        /// Returns null when no element has these coordinates, for example one from a removed row.
        /// </summary>
        public BoardFieldElement GetFieldElement(int i, int j)
        {
            foreach (BoardFieldElement fieldElement in elements)
            {
                if(fieldElement.x == i && fieldElement.y == j)
                {
                    return fieldElement;
                }
            }
            return null;
        }

        public int GetRows()
        {
            return rows;
        }

        public int GetColumns()
        {
            return columns;
        }

        private bool IsBoardEmpty()
        {
            return BoardData.Fields.Count == 0;
        }

        /// <summary>
        /// Dimensions come from the largest stored positions: fields at (0,0) and (3,5) give 4
        /// columns and 6 rows. Every cell in that rectangle gets a view, including positions with
        /// no stored field.
        /// </summary>
        private void CreateBoardFromData()
        {
            columns = 0;
            rows = 0;
            for (int i = 0; i < BoardData.Fields.Count; i++)
            {
                FieldData FieldData = BoardData.Fields[i];
                rows = (FieldData.PositionY + 1 > rows) ? FieldData.PositionY + 1 : rows;
                columns = (FieldData.PositionX + 1 > columns) ? FieldData.PositionX + 1 : columns;
            }
            for (int i = 0; i < columns; i++)
            {
                for (int j = 0; j < rows; j++)
                {
                    CreateFieldView(i, j);
                }
            }
            Refresh();
        }

        private void CreateBoard(int x, int y)
        {
            columns = x;
            rows = y;
            for (int i = 0; i < x; i++)
            {
                for (int j = 0; j < y; j++)
                {
                    CreateField(i, j);
                }
            }
            Refresh();
        }

        /// <summary>
        /// The new row's index equals the old rows count, so the cells are created before the
        /// increment.
        /// </summary>
        private void AddRow()
        {
            for (int x = 0; x < columns; x++)
            {
                CreateField(x, rows);
            }
            rows++;
            Refresh();
        }

        private void RemoveRow()
        {
            // Decrementing first makes rows the index of the last row: with 3 rows, cells with y
            // equal to 2 are removed. The loop runs backwards so removals don't shift unvisited
            // indices.
            rows--;
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                if (elements[i].y == rows)
                {
                    // Runs before RemoveField because it looks up the stored field by key, which
                    // RemoveField deletes.
                    RemoveBarrierIfExist(elements[i]);
                    RemoveField(elements[i]);
                }
            }
            // Removing the last row or column resets the board to 8 by 8.
            ResetIfNoFields();
            Refresh();
        }

        private void AddColumn()
        {
            for (int y = 0; y < rows; y++)
            {
                CreateField(columns, y);
            }
            columns++;
            Refresh();
        }

        private void RemoveColumn()
        {
            columns--;
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                if (elements[i].x == columns)
                {
                    RemoveBarrierIfExist(elements[i]);
                    RemoveField(elements[i]);
                }
            }
            ResetIfNoFields();
            Refresh();
        }

        private void CreateField(int x, int y)
        {
            CreateFieldModel(x, y);
            CreateFieldView(x, y);
        }

        private void CreateFieldModel(int x, int y)
        {
            // Adds the field only when the board lacks it, so re-creating an existing cell doesn't
            // duplicate it.
            FieldData FieldData = BoardData.GetField(x + "_" + y);
            if(!BoardData.Contains(FieldData))
            {
                BoardData.AddField(FieldData);
            }
        }

        private void CreateFieldView(int x, int y)
        {
            BoardFieldElement BoardFieldElement = new BoardFieldElement(this, controller, x, y);
            // Passing false keeps the element's local values relative to the panel instead of
            // preserving its world position.
            BoardFieldElement.GO.transform.SetParent(go.transform, false);
            elements.Add(BoardFieldElement);
        }

        /// <summary>
        /// Removes the model entry, then drops the view from the list and destroys it.
        /// </summary>
        private void RemoveField(BoardFieldElement element)
        {
            BoardData.RemoveField(BoardData.GetField(element.x + "_" + element.y));
            elements.Remove(element);
            element.Destroy();
        }

        private void RemoveFieldsViewAndModel()
        {
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                RemoveField(elements[i]);
            }
        }

        private void RemoveFieldsView()
        {
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                elements[i].Destroy();
            }
            // Cleared after the loop, since each Destroy call leaves the list untouched.
            elements.Clear();
        }

        private void ResetIfNoFields()
        {
            if (columns == 0 || rows == 0)
            {
                ExecuteAction(BoardPanelActionType.RESET);
            }
        }

        private void Refresh()
        {
            float size = GetFieldElementSizeBasedOnDimension();
            // Shifts the corner by half a cell, right and down, so the first cell's centre sits
            // inside the corner.
            Vector2 topLeftPanelPoint = GetPanelTopLeftAnchorPoint(go) - new Vector2(-size / 2, size / 2);
            for (int i = 0; i < elements.Count; i++)
            {
                BoardFieldElement p = elements[i];
                // x runs rightward and y downward. With a size of 40, cell (2,1) sits 80 right of
                // and 40 below the first centre.
                p.GO.transform.localPosition = new Vector2(topLeftPanelPoint.x + p.x * size,  topLeftPanelPoint.y - p.y * size);
                // Scale is the size divided by 50, so a size of 40 gives 0.8.
                p.GO.transform.localScale = new Vector2(size / 50, size / 50);
                // Re-reads each field by key, so the views show the current model after any
                // change.
                p.Refresh(BoardData.GetField(p.x + "_" + p.y));
            }
        }

        /// <summary>
        /// Takes the smaller per-axis size so the grid fits both ways: a 400 by 300 panel with 8
        /// columns and 10 rows gives 50 and 30, and the result is 30.
        /// </summary>
        private float GetFieldElementSizeBasedOnDimension()
        {
            Rect panelRect = go.GetComponent<RectTransform>().rect;
            float sizeByColumns = panelRect.width / columns;
            float sizeByRows = panelRect.height / rows;
            return sizeByRows < sizeByColumns ? sizeByRows : sizeByColumns;
        }

        private Vector2 GetPanelTopLeftAnchorPoint(GameObject go)
        {
            Vector2 boardPosition = go.GetComponent<RectTransform>().position;
            Rect panelRect = go.GetComponent<RectTransform>().rect;
            // Adds the rect height to the RectTransform's position to reach the top edge.
            return new Vector2(boardPosition.x, boardPosition.y + panelRect.height);
        }

        /// <summary>
        /// Runs a FieldModifier built from this panel over the stored field, if there is one,
        /// before the field is removed.
        /// </summary>
        private void RemoveBarrierIfExist(BoardFieldElement element)
        {
            FieldData FieldData = BoardData.GetField(element.x + "_" + element.y);
            if(FieldData != null)
            {
                FieldModifier fieldModifier = new FieldModifier(this);
                fieldModifier.Modify(FieldData);
            }
        }
    }
}
