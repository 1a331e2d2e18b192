/*
 * Builds the editor's bookmark panel, which has a row of tab buttons under BookmarkTransform and,
 * for the selected tab, a set of tool buttons under PanelTransform. The constructor creates the
 * tabs once. Each tab click calls SetBookmark, which clears the tool buttons and refills them for
 * the chosen category. Most tool buttons, when clicked, put a newly built modifier into
 * BoardPanel.Modifier, so the board panel holds the active tool and this class only chooses it;
 * the board-size buttons call BoardPanel.ExecuteAction instead. Icons come either from
 * SpriteFactory sprites on a new Image child or from prefabs made by PrefabFactory, while
 * SettingsService supplies the cars, blockers and targets.
 */
using System;
using System.Collections.ObjectModel;
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.CarEditor.Services.Boards.Modifiers;
using Welnevan.Controller.Services.PrefabFactoryService;
using Welnevan.Controller.Services.SettingsService;
using Welnevan.Controller.Services.SpriteFactoryService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.CarEditor.View.Hud.Bookmark {
    public class BookmarkPanel : IBookmarkPanel {
        private readonly IPrefabFactoryService PrefabFactory;
        private readonly ISettingsService SettingsService;
        private readonly ISpriteFactoryService SpriteFactory;
        /// <summary>
        /// Parent of the tab buttons made by CreateBookmarks; ShowBookmarks and HideBookmarks
        /// toggle its children.
        /// </summary>
        private readonly Transform BookmarkTransform;
        /// <summary>
        /// Parent of the tool buttons for the current tab; SetBookmark empties it before every
        /// refill.
        /// </summary>
        private readonly Transform PanelTransform;
        private readonly IBoardPanel BoardPanel;

        /// <summary>
        /// The category now shown. It starts as the enum's default (the member equal to zero), so a
        /// first SetBookmark call with that value returns at once and leaves the tool panel empty.
        /// </summary>
        private BookmarkTypes bookmarkType;

        public BookmarkPanel( IBoardPanel boardPanel, Transform bookmarkTransform, Transform panelTransform,
                IPrefabFactoryService prefabFactory, ISettingsService settingsService,
                ISpriteFactoryService spriteFactory ) {
            BoardPanel = boardPanel;
            BookmarkTransform = bookmarkTransform;
            PanelTransform = panelTransform;
            PrefabFactory = prefabFactory;
            SettingsService = settingsService;
            SpriteFactory = spriteFactory;
            // Runs last because it needs PrefabFactory and BookmarkTransform already assigned.
            CreateBookmarks();
        }

        public void SetBookmark( BookmarkTypes type ) {
            // Re-selecting the current tab keeps the existing buttons instead of rebuilding them.
            if ( type == bookmarkType ) {
                return;
            }
            bookmarkType = type;

            // Walks from the last child down, so a child leaving the hierarchy during the loop
            // does not shift the indexes still to be visited.
            for ( var i = PanelTransform.childCount - 1; i >= 0; i-- ) {
                PanelTransform.GetChild(i).gameObject.SafeDestroy();
            }

            // A value with no case here leaves the panel empty and the tabs' visibility as it was.
            switch ( bookmarkType ) {
                case BookmarkTypes.COLORS:
                    FillsPanelWithCars();
                    ShowBookmarks();
                    break;
                case BookmarkTypes.BOARD:
                    FillPanelWithBoard();
                    ShowBookmarks();
                    break;
                case BookmarkTypes.BLOCKERS:
                    FillPanelWithBlockers();
                    ShowBookmarks();
                    break;
                case BookmarkTypes.STATES:
                    FillPanelWithStates();
                    ShowBookmarks();
                    break;
                case BookmarkTypes.OBJECTIVES:
                    FillPanelWithObjectives();
                    ShowBookmarks();
                    break;
                case BookmarkTypes.SPECIAL_OBJECTS:
                    FillPanelWithSpecialObjects();
                    ShowBookmarks();
                    break;
                // The seed finder has no tab in CreateBookmarks and is reached only through a call
                // to SetBookmark; it hides the tabs while its car list is shown.
                case BookmarkTypes.SEED_FINDER:
                    FillPanelWithSeedCars();
                    HideBookmarks();
                    break;
            }
        }

        /// <summary>
        /// Creates six tabs from the shared button prefab, in the order they appear under
        /// BookmarkTransform; each lambda calls SetBookmark, so clicking a tab rebuilds the tool
        /// panel.
        /// </summary>
        private void CreateBookmarks() {
            AddBookmark( PrefabFactory.CreateButton( "SimpleButton", "Kolory", () => SetBookmark( BookmarkTypes.COLORS ) ) );
            AddBookmark( PrefabFactory.CreateButton( "SimpleButton", "Cele", () => SetBookmark( BookmarkTypes.OBJECTIVES ) ) );
            AddBookmark( PrefabFactory.CreateButton( "SimpleButton", "Specjalne Obiekty", () => SetBookmark( BookmarkTypes.SPECIAL_OBJECTS ) ) );
            AddBookmark( PrefabFactory.CreateButton( "SimpleButton", "Statusy", () => SetBookmark( BookmarkTypes.STATES ) ) );
            AddBookmark( PrefabFactory.CreateButton( "SimpleButton", "Blokery", () => SetBookmark( BookmarkTypes.BLOCKERS ) ) );
            AddBookmark( PrefabFactory.CreateButton( "SimpleButton", "Plansza", () => SetBookmark( BookmarkTypes.BOARD ) ) );
        }

        private void AddBookmark( GameObject bookmark ) {
            // Passing false keeps the button's local layout values instead of preserving its world
            // position.
            bookmark.transform.SetParent( BookmarkTransform, false );
        }

        private void FillPanelWithSpecialObjects() {
            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new SignModifier( BoardPanel );
            } ), "sign/sign.prefab" );

            // The four barrier buttons share one prefab rotated about Z: LEFT uses 0 degrees, DOWN
            // 90, RIGHT 180 and UP 270, so the unrotated prefab shows the LEFT barrier.
            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new BarrierModifier( BoardPanel, Direction.RIGHT );
            } ), "Barrier", 180 );

            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new BarrierModifier( BoardPanel, Direction.UP );
            } ), "Barrier", 270 );

            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new BarrierModifier( BoardPanel, Direction.LEFT );
            } ), "Barrier", 0 );

            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new BarrierModifier( BoardPanel, Direction.DOWN );
            } ), "Barrier", 90 );

            // The Replace builds a numbered file name, so "cone/Black/Cone.prefab" becomes
            // "cone/Black/Cone1.prefab". AttachDynamicPrefab then strips ".prefab" to look up the
            // sprite "cone/Black/Cone1". The colored cones below follow the same pattern and pass
            // their color to ColorStakeModifier.
            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new StakeModifier( BoardPanel );
            } ), "cone/Black/Cone.prefab".Replace( ".prefab", 1 + ".prefab" ) );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new ColorStakeModifier( BoardPanel, FieldColor.Blue );
            } ), "cone/Blue/Cone.prefab".Replace( ".prefab", 1 + ".prefab" ) );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new ColorStakeModifier( BoardPanel, FieldColor.Green );
            } ), "cone/Green/Cone.prefab".Replace( ".prefab", 1 + ".prefab" ) );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new ColorStakeModifier( BoardPanel, FieldColor.Orange );
            } ), "cone/Orange/Cone.prefab".Replace( ".prefab", 1 + ".prefab" ) );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new ColorStakeModifier( BoardPanel, FieldColor.Red );
            } ), "cone/Red/Cone.prefab".Replace( ".prefab", 1 + ".prefab" ) );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new ColorStakeModifier( BoardPanel, FieldColor.Violet );
            } ), "cone/Violet/Cone.prefab".Replace( ".prefab", 1 + ".prefab" ) );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new ColorStakeModifier( BoardPanel, FieldColor.Yellow );
            } ), "cone/Yellow/Cone.prefab".Replace( ".prefab", 1 + ".prefab" ) );

            // The SpriteUtils constant gives the base name; ".prefab" is appended only to be
            // removed again by AttachDynamicPrefab.
            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new StopBlockModifier( BoardPanel );
            } ), SpriteUtils.STOP_BLOCKADE + ".prefab" );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new StopSleepModifier( BoardPanel );
            } ), SpriteUtils.STOP_SLEEP + ".prefab" );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new RollerModifier( BoardPanel );
            } ), "RoadRoller/RoadRoller.prefab" );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new RunnerModifier( BoardPanel );
            } ), "Runner/Runner.prefab" );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new PoleModifier( BoardPanel );
            } ), "Antenna/Antenna.prefab" );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new ChangeablePoleModifier( BoardPanel );
            } ), "sygnaling/sygnaling.prefab" );
        }

        /// <summary>
        /// Offers tools only for the board's own target, found by matching BoardData.Target.Id in
        /// the settings list. A match must exist, since Find returns null otherwise and
        /// CreateTargetModifier reads the target's fields.
        /// </summary>
        private void FillPanelWithObjectives() {
            CreateTargetModifier( SettingsService.GetTargets().Find( t => t.Id == BoardPanel.BoardData.Target.Id ) );
        }

        private void CreateTargetModifier( Target target ) {
            // The target button's icon is the sprite named by target.asset; when clicked,
            // ModifierUtils picks the modifier for that target.
            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = ModifierUtils.GetTargetModifier( target, BoardPanel );
            } ), target.asset );
            // Train and tram targets also get a rail-laying button whose icon is the groundAsset
            // prefab; other target types get only the target button.
            if ( target.Type == TARGETS.Train ) {
                AttachPrefab( CreatePanelButton( "", () => {
                    BoardPanel.Modifier = new RailModifier( BoardPanel );
                } ), target.groundAsset );
            } else if ( target.Type == TARGETS.Tram ) {
                AttachPrefab( CreatePanelButton( "", () => {
                    BoardPanel.Modifier = new RailModifier( BoardPanel );
                } ), target.groundAsset );
            }
        }

        private void FillPanelWithBoard() {
            // These four buttons change the board size at once through ExecuteAction instead of
            // selecting a modifier; their text is their only content.
            CreatePanelButton( "dodaj wiersz", () => {
                BoardPanel.ExecuteAction( BoardPanelActionType.ADD_ROW );
            } );

            CreatePanelButton( "usuń wiersz", () => {
                BoardPanel.ExecuteAction( BoardPanelActionType.REMOVE_ROW );
            } );

            CreatePanelButton( "dodaj kolumnę", () => {
                BoardPanel.ExecuteAction( BoardPanelActionType.ADD_COLUMN );
            } );

            CreatePanelButton( "usuń kolumnę", () => {
                BoardPanel.ExecuteAction( BoardPanelActionType.REMOVE_COLUMN );
            } );

            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new ArrowModifier( BoardPanel );
            } ), "arrow/Arrow.prefab" );

            // This button gets neither a label nor an image here; clicking it selects
            // FieldModifier.
            CreatePanelButton( "", () => {
                BoardPanel.Modifier = new FieldModifier( BoardPanel );
            } );
        }

        /// <summary>
        /// Builds the car buttons in four groups: one plain button per car, one random-direction
        /// button per car, one random-color button and one fully random button. With cars A, B and
        /// C that makes 3 + 3 + 1 + 1 = 8 buttons, and the random-color button shows and uses C.
        /// </summary>
        private void FillsPanelWithCars() {
            // Holds the last car of the first loop for the random-color button; with an empty car
            // list it stays null and lastCar.Asset below is read from null, so at least one car is
            // required.
            Car lastCar = null;
            foreach ( var car in SettingsService.GetCars() ) {
                AttachDynamicPrefab( CreatePanelButton( "", OnDefaultCarClick( car ) ), car.Asset );
                lastCar = car;
            }
            // GetCars is called again, so the two car groups line up only if it returns the cars
            // in the same order both times.
            foreach ( var car in SettingsService.GetCars() ) {
                // The RandomDirectionState prefab is parented to the car's image child, not to the
                // button, so it lies over the car sprite.
                AttachPrefab( AttachDynamicPrefab( CreatePanelButton( "", OnRandomDirectionCarClick( car ) ), car.Asset ), "RandomDirectionState" );
            }

            AttachPrefab( AttachDynamicPrefab( CreatePanelButton( "", () => {
                // Each click builds a new state list, so modifiers never share one.
                var calendar = new Collection<CarStateTypes>();
                calendar.Add( CarStateTypes.RANDOM_COLOR );
                BoardPanel.Modifier = new RandomColorCarModifier( BoardPanel, calendar, lastCar );
            } ), lastCar.Asset ), "RandomColorState" );

            // The question-mark prefab is resized to fill its button because AttachPrefab, unlike
            // AttachDynamicPrefab, does not resize.
            AttachPrefab( CreatePanelButton( "", () => {
                var calendar = new Collection<CarStateTypes>();
                calendar.Add( CarStateTypes.RANDOM_COLOR );
                calendar.Add( CarStateTypes.RANDOM_DIRECTION );
                BoardPanel.Modifier = new RandomCarModifier( BoardPanel, calendar );
            } ), "QuestionMark" ).ResizeToFitParent();
        }
        private void FillPanelWithSeedCars() {
            foreach ( var car in SettingsService.GetCars() ) {
                AttachDynamicPrefab( CreatePanelButton( "", OnSeedCarClicked( car ) ), car.Asset );
            }
        }

        /// <summary>
        /// These factories return closures that capture their car argument, so each button keeps
        /// its own car; a new state collection is built on every click.
        /// </summary>
        private Action OnSeedCarClicked( Car car ) {
            return () => {
                BoardPanel.Modifier =  new SeedCarModifier( BoardPanel, car );
            };
        }

        private Action OnRandomDirectionCarClick( Car car ) {
            return () => {
                var collection = new Collection<CarStateTypes>();
                // The state list holds only RANDOM_DIRECTION, while OnDefaultCarClick below uses
                // NONE for an ordinary car.
                collection.Add( CarStateTypes.RANDOM_DIRECTION );
                BoardPanel.Modifier = new RandomDirectionCarModifier( BoardPanel, collection, car );
            };
        }

        private Action OnDefaultCarClick( Car car ) {
            return () => {
                var collection = new Collection<CarStateTypes>();
                collection.Add( CarStateTypes.NONE );
                BoardPanel.Modifier = new CarModifier( BoardPanel, collection, car );
            };
        }

        /// <summary>
        /// Adds one button per configured blocker, in the order SettingsService returns them;
        /// AddBlocker's lambda captures its own blocker.
        /// </summary>
        private void FillPanelWithBlockers() {
            foreach ( var blocker in SettingsService.GetBlockers() ) {
                AddBlocker( blocker );
            }
        }

        private void AddBlocker( Blocker blocker ) {
            AttachDynamicPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new BlockerModifier( BoardPanel, blocker );
            } ), blocker.Asset );
        }

        private void FillPanelWithStates() {

            // Every icon's local scale is reset to one after parenting, so whatever scale the
            // created prefab carries does not shrink or grow it inside the button.
            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new StateModifier( BoardPanel, CarStateTypes.SLEEP );
            } ), "SleepState" ).transform.localScale = new Vector3(1, 1, 1);

            // The TarpaulinState icon appears twice: here it selects TarpaulinColorModifier with
            // FieldColor.None, and the ninth button selects StateModifier with TARPAULIN.
            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new TarpaulinColorModifier( BoardPanel, FieldColor.None );
            } ), "TarpaulinState" ).transform.localScale = new Vector3(1, 1, 1);

            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new TarpaulinColorModifier( BoardPanel, FieldColor.Blue );
            } ), "TarpaulinStateBlue" ).transform.localScale = new Vector3(1, 1, 1);

            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new TarpaulinColorModifier( BoardPanel, FieldColor.Green );
            } ), "TarpaulinStateGreen" ).transform.localScale = new Vector3(1, 1, 1);

            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new TarpaulinColorModifier( BoardPanel, FieldColor.Orange );
            } ), "TarpaulinStateOrange" ).transform.localScale = new Vector3(1, 1, 1);

            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new TarpaulinColorModifier( BoardPanel, FieldColor.Red );
            } ), "TarpaulinStateRed" ).transform.localScale = new Vector3(1, 1, 1);

            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new TarpaulinColorModifier( BoardPanel, FieldColor.Violet );
            } ), "TarpaulinStateViolet" ).transform.localScale = new Vector3(1, 1, 1);

            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new TarpaulinColorModifier( BoardPanel, FieldColor.Yellow );
            } ), "TarpaulinStateYellow" ).transform.localScale = new Vector3(1, 1, 1);

            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new StateModifier(BoardPanel, CarStateTypes.TARPAULIN);
            } ), "TarpaulinState" ).transform.localScale = new Vector3(1, 1, 1);

            AttachPrefab( CreatePanelButton( "", () => {
                BoardPanel.Modifier = new BlockedStateModifier( BoardPanel );
            } ), "BlockadeState1" ).transform.localScale = new Vector3(1, 1, 1);
        }

        /// <summary>
        /// Creates a tool button from the FieldElement prefab under PanelTransform, where
        /// SetBookmark's clear-out will remove it. It returns the button so callers can attach an
        /// icon.
        /// </summary>
        private GameObject CreatePanelButton( string text, Action onClick ) {
            var button = PrefabFactory.CreateButton( "FieldElement", text, onClick );
            button.transform.SetParent( PanelTransform, false );
            return button;
        }

        /// <summary>
        /// Builds an icon from a sprite: a new Image child sized to the button, whose sprite is
        /// looked up by the asset path without ".prefab", so "arrow/Arrow.prefab" becomes
        /// "arrow/Arrow". It returns the image child rather than the button, which lets callers
        /// stack overlay prefabs on the icon.
        /// </summary>
        private GameObject AttachDynamicPrefab( GameObject parent, string asset ) {
            var child = new GameObject("Image", typeof (RectTransform));
            child.transform.SetParent(parent.transform, false);
            child.AddComponent<Image>().sprite = SpriteFactory.GetDynamic( asset.Replace(".prefab", "") );
            child.ResizeToFitParent();

            var animator = child.GetComponent<Animator>();
            if ( animator != null ) {
                animator.SafeDestroy();
            }

            return child;
        }

        /// <summary>
        /// Creates an icon from a prefab and parents it with its local values unchanged. It returns
        /// the child so callers can scale, resize or parent further.
        /// </summary>
        private GameObject AttachPrefab( GameObject parent, string prefabPath ) {
            var child = PrefabFactory.Create( prefabPath );
            child.transform.SetParent( parent.transform, false );
            return child;
        }

        /// <summary>
        /// Works like the other AttachPrefab but turns the icon by the given degrees around Z and
        /// returns nothing.
        /// </summary>
        private void AttachPrefab( GameObject parent, string prefabPath, int rotation ) {
            var child = PrefabFactory.Create( prefabPath );
            child.transform.SetParent( parent.transform, false);
            child.transform.Rotate(0, 0, rotation);
        }

        /// <summary>
        /// Called after every refill except the seed finder, so the tabs reappear when leaving it.
        /// </summary>
        private void ShowBookmarks() {
            for ( var i = BookmarkTransform.childCount - 1; i >= 0; i-- ) {
                BookmarkTransform.GetChild(i).gameObject.SetActive(true);
            }
        }

        private void HideBookmarks() {
            for ( var i = BookmarkTransform.childCount - 1; i >= 0; i-- ) {
                BookmarkTransform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
