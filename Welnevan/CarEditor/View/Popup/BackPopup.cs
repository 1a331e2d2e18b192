/*
 * Holds the popup that offers a way back out of a running test game. The constructor creates the
 * prefab, and SetData attaches the back action to the Button on its root object. Show has an empty
 * body.
 */
using System;
using Welnevan.CarEditor.Controller;
using Welnevan.View;
using Welnevan.CarEditor.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.CarEditor.View.Popup
{
    public class BackPopup : EditorView, IView
    {
        public GameObject GO
        {
            get { return go; }
        }

        public BackPopup(IEditorController controller) : base(controller)
        {
            go = controller.Services.PrefabFactoryService.Create("EditorGameBackPopup");
        }

        public void SetData(Action onBackClick)
        {
            // Each call adds another listener, and a click runs every action added so far.
            go.GetComponent<Button>().onClick.AddListener(() => { onBackClick(); });
        }

        public void Show()
        {
        }
    }
}
