/*
 * Shows the "SavePopup" prefab and, on Show, asks BoardEditorService to save the board. The OK
 * button stays hidden until the save callback writes a success or failure status. Clicking OK
 * destroys the popup.
 */
using Welnevan.View;
using UnityEngine;

namespace Welnevan.CarEditor.View.Popup {

    public class SavePopup : EditorView {
        public SavePopup(Controller.IEditorController controller) : base(controller) {
            go = controller.Services.PrefabFactoryService.Create("SavePopup");
        }

        public void Show() {
            // Hiding OK until the callback arrives stops the popup from being closed before the
            // result is shown.
            getChild("Panel/ButtonOk").gameObject.SetActive(false);
            // Each call to Show adds one more listener to OK.
            getChild("Panel/ButtonOk").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
            controller.Services.BoardEditorService.SaveBoard((request) => {
                Debug.Log(request.Success());
                if (request.Success()) {
                    getChild("Panel/StatusText").GetComponent<UnityEngine.UI.Text>().text = "Plansza zapisana";
                }else {
                    getChild("Panel/StatusText").GetComponent<UnityEngine.UI.Text>().text = "Blad zapisu, ktos zmodyfikowal plansze";
                }

                getChild("Panel/ButtonOk").gameObject.SetActive(true);
            });
        }

        private void OnClick() {
            Destroy();
        }
        public GameObject GO {
            get { return go; }
        }
    }
}
