/*
 * Shows a full-screen panel listing every board, sorted by name, with a search field that filters
 * the list. Clicking a board opens the level editor for it. Show stretches the panel and asks the
 * board service for the list. FillBoards runs in that callback and creates one button per board,
 * naming the button's GameObject after the board id. OnBoardClicked reads the id back from the
 * currently selected object, loads that board, and only then shows the editor. The elements list
 * links button creation to Search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Welnevan.CarEditor.Models;
using Welnevan.CarEditor.Controller;
using Welnevan.View;
using System.Collections.ObjectModel;

namespace Welnevan.CarEditor.View
{
    public class LevelChooserView : EditorView, IBaseCarView
    {
        public InputField input;
        private List<BoardListDto> list;
        
        public GameObject GO
        {
            get { return go; }
        }

        /// <summary>
        /// Holds one entry per created button, so Search can toggle each button's visibility.
        /// </summary>
        private List<LevelChooserElement> elements = new List<LevelChooserElement>();

        public LevelChooserView(IEditorController controller) : base(controller)
        {
            // The panel is created here so that go already exists when Show calls SetFullScreen.
            go = controller.Services.PrefabFactoryService.Create("SimplePanel");
        }

        public void Show()
        {
            SetFullScreen();
            controller.Services.BoardEditorService.LoadBoardsList((ReadOnlyCollection<BoardListDto> list) => FillBoards(list));
        }
        
        private void FillBoards(ReadOnlyCollection<BoardListDto> collection)
        {            
            input = getChild("InputField").GetComponent<InputField>();
            input.onValueChanged.AddListener(Search);

            // The button container is looked up by its path inside the panel prefab.
            var dataParent = go.transform.Find("Scroll View/Viewport/Content");


            // The ReadOnlyCollection is copied so it can be sorted. The copy is kept in the list
            // field.
            list = new List<BoardListDto>(collection);
            list.Sort(SortByName);

            foreach (var d in list)
            {
               CreateLevelButton(dataParent, d.name, d.Id.ToString(), OnBoardClicked);
            }
        }

        private void Search(string str)
        {
            if(str != "")
            {
                // An element stays visible if its label starts with the typed text
                // (case-sensitive) or its id equals the text exactly. For example, typing "4"
                // shows every label beginning with "4" and the board whose id is "4", but not
                // board 14.
                elements.ForEach(e => e.go.SetActive(e.label.StartsWith(str) || e.id.Equals(str)));
            }
            else
            {
                // An empty search text shows every element again.
                elements.ForEach(e => e.go.SetActive(true));
            }
        }

        private int SortByName(BoardListDto entity1, BoardListDto entity2)
        {
            // Ordinal comparison sorts by character code, so an uppercase name such as "Zeta"
            // comes before a lowercase "alpha".
            return string.CompareOrdinal(entity1.name, entity2.name);
        }

        private void CreateLevelButton(Transform parent, string label, string buttonName, Action onClick)
        {
            GameObject levelElement = controller.Services.PrefabFactoryService.Create("LevelElement");
            levelElement.transform.SetParent(parent, false);
            var button = levelElement.transform.Find("Button").gameObject;
            // The button's GameObject name carries the board id, which OnBoardClicked parses back.
            button.name = buttonName;
            button.GetComponent<Button>().onClick.AddListener(() => { onClick(); });
            var labels = levelElement.GetComponentInChildren<Text>();
            labels.text = label;

            elements.Add(new LevelChooserElement(label, levelElement, buttonName));
        }

        private void OnBoardClicked()
        {
            // The selected object's name is parsed as a 16-bit integer. It must be numeric and
            // within -32768 to 32767, or Convert throws.
            var boardId = Convert.ToInt16(EventSystem.current.currentSelectedGameObject.name);
            // The editor is shown only after LoadBoard calls back, so the editor's BoardData
            // lookup finds the loaded board.
            controller.Services.BoardEditorService.LoadBoard(boardId, () => {
                controller.Services.ViewService.ShowLevelEditor(boardId, LevelEditorMode.Default).Show();
            });
        }

        private void SetFullScreen()
        {
            // Anchors spanning 0 to 1 with a zero position and zero sizeDelta make the panel fill
            // its parent exactly.
            var goRectTransform = go.GetComponent<RectTransform>();
            goRectTransform.anchorMax = new Vector2(1f, 1f);
            goRectTransform.anchorMin = new Vector2();
            goRectTransform.anchoredPosition = new Vector2();
            goRectTransform.sizeDelta = new Vector2();
        }
    }
}
