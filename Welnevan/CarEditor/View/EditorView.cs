using Welnevan.CarEditor.Controller;
using Welnevan.View;

namespace Welnevan.CarEditor.View
{
    /// <summary>Base of the editor's views and popups: a BaseGui that knows the editor controller.</summary>
    public abstract class EditorView : BaseGui
    {
        protected readonly IEditorController controller;

        /// <summary>
        /// controller must not be null: the base call reads its audio service.
        /// </summary>
        protected EditorView(IEditorController controller) : base(controller.Services.AudioService)
        {
            this.controller = controller;
        }

        /// <summary>The back key does nothing in the editor: its views are left by their own buttons.</summary>
        public CarViewType Back()
        {
            return CarViewType.None;
        }
    }
}
