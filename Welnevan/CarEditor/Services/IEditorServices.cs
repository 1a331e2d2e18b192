/*
 * Extends the application services with the editor's controller, boards, import, popups and views,
 * plus the network and time services; EditorServices implements it and builds each once.
 */
using Welnevan.CarEditor.Controller;
using Welnevan.CarEditor.Services.BoardEditorService;
using Welnevan.CarEditor.Services.Converter;
using Welnevan.CarEditor.Services.PopupService;
using Welnevan.CarEditor.Services.ViewService;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.HttpService;
using Welnevan.Controller.Services.TimeService;
using Welnevan.Controller.Services.URLBuilderService;

namespace Welnevan.CarEditor.Services
{
    /// <summary>The level editor's locator: the services the shared board code uses and the editor's own.</summary>
    public interface IEditorServices : IApplicationServices
    {
        IEditorController Controller { get; }
        /// <summary>
        /// Holds LastLoaded, the board the import panel shows and overwrites.
        /// </summary>
        IBoardEditorService BoardEditorService { get; }
        IConverterService ConverterService { get; }
        IEditorPopupService PopupService { get; }
        /// <summary>
        /// Also supplies the current view that the import panel attaches to and the CarView that
        /// EditorServices forwards.
        /// </summary>
        IEditorViewService ViewService { get; }
        IHttpService HttpService { get; }
        IURLBuilderService UrlBuilderService { get; }
        ITimeService TimeService { get; }
    }
}
