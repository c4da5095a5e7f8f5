/*
 * Keeps a single popup window alive under this canvas. Every Show method goes through Open, which
 * destroys the window held in openWindow, instantiates the requested prefab as a child and hands
 * back its component to initialize. openWindow is the only window state: IsWindowOpen, Update and
 * CloseButton read it, Open replaces it and CloseButton clears it. Confirmation windows are given
 * their handler as a string (TrashItemButton, QuitGameButton), so those private methods must keep
 * their names. ShowTrashItemWindow has to run first, since it stores the caller and item id that
 * the trash handler uses later.
 */
using Localization;
using UnityEngine;

/// <summary>
/// Persistent singleton that opens the popup windows as its children, one at a time: a new window
/// replaces the open one. Each Show method instantiates the window prefab and initializes it; the
/// windows close themselves through CloseButton. The close key sends CloseByKey to the open window
/// and, with no window open, Esc sends it to the credits when they show, else opens the options.
/// </summary>
public class AllWindowsCanvas : MonoBehaviour
{
    private static AllWindowsCanvas instance;

    public static AllWindowsCanvas Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Window prefabs set in the Inspector. Each must carry the component its Show methods ask Open
    /// for, or GetComponent returns null and the Initialize call on it throws.
    /// </summary>
    [SerializeField] private GameObject genericWindow;
    [SerializeField] private GameObject badOfferWarningWindow;
    [SerializeField] private GameObject endTradeWindow;
    [SerializeField] private GameObject endAuctionWindow;
    [SerializeField] private GameObject beginTaskWindow;
    [SerializeField] private GameObject buyNewShopWindow;
    [SerializeField] private GameObject employeeWindow;
    [SerializeField] private GameObject incrementSkillWindow;
    [SerializeField] private GameObject auctionAdWindow;
    [SerializeField] private GameObject hireEmployeeAdWindow;
    [SerializeField] private GameObject auctionSellFakeItemWindow;
    [SerializeField] private GameObject baseItemDetailsWindow;
    [SerializeField] private GameObject optionsWindow;
    [SerializeField] private GameObject gdprWindow;

    /// <summary>
    /// The window instance now shown, or null when none is.
    /// </summary>
    private GameObject openWindow;

    /// <summary>
    /// Kept between ShowTrashItemWindow and the confirming TrashItemButton. A cancelled
    /// confirmation leaves them set until the next trash request overwrites them.
    /// </summary>
    private InfoPanelInventory trashItemCaller;
    private string trashItemId;

    public bool IsWindowOpen { get => this.openWindow != null; }

    private void Awake()
    {
        // A second canvas, such as the one in a reloaded scene, destroys its own GameObject and
        // returns, so instance keeps pointing at the first canvas and only that one survives.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(gameObject);

            instance = this;
        }
    }

    private void Start()
    {
        // The consent is asked once, at the first start of the game.
        if (OptionsService.AnalyticsConsent == null)
        {
            ShowGDPRWindow();
        }
    }

    private void Update()
    {
        if (IsWindowOpen)
        {
            if (ControlsService.GetCloseWindowKeyPressed())
            {
                // DontRequireReceiver lets a window without a CloseByKey handler ignore the key
                // without Unity logging an error.
                openWindow.BroadcastMessage("CloseByKey", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (ControlsService.GetOptionsKeyPressed())
        {
            // FindObjectOfType finds only an active CreditsCanvas, so with the credits hidden the
            // same key opens the options window instead.
            CreditsCanvas credits = FindObjectOfType<CreditsCanvas>();
            if (credits != null)
            {
                // This is sent with the default options, so the credits hierarchy must hold a
                // CloseByKey receiver or Unity logs an error.
                credits.BroadcastMessage("CloseByKey");
            }
            else
            {
                ShowOptionsWindow();
            }
        }
    }

    private T Open<T>(GameObject windowPrefab)
    {
        if (IsWindowOpen)
        {
            // Destroy takes effect at the end of the frame, so the old window still exists
            // briefly, but openWindow is reassigned at once and only the new window is tracked.
            Destroy(openWindow);
        }
        openWindow = Instantiate(windowPrefab, transform);
        // The copy is activated even if the prefab is stored inactive, so it shows and its scripts
        // run.
        openWindow.SetActive(true);
        return openWindow.GetComponent<T>();
    }

    /// <summary>
    /// Closes the open window. Several handlers may call it for one click (a window's own
    /// CloseButton and this one), so a second call does nothing.
    /// </summary>
    public void CloseButton()
    {
        if (IsWindowOpen)
        {
            Destroy(openWindow);
            // Destroy is deferred, and a destroyed object compares equal to null only after the
            // frame ends. Clearing the field makes IsWindowOpen false at once, which is what turns
            // a second call in the same frame into a no-op.
            openWindow = null;
        }
    }

    #region Generic windows

    public void ShowGenericWindow(string title, string description, bool playPopupSound = true)
    {
        Open<GenericWindow>(genericWindow).InitializeOkWindow(title, description);
        if (playPopupSound)
        {
            SoundManager.Instance.PlayPopupSound();
        }
    }

    public void ShowTrashItemWindow(InfoPanelInventory caller, string inventoryItemId)
    {
        trashItemCaller = caller;
        trashItemId = inventoryItemId;
        // "TrashItemButton" names the private handler below that the confirmation leads to, so it
        // must match that method's name exactly.
        Open<GenericWindow>(genericWindow).InitializeOkCancelWindow(
            TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
            LocalizationManager.Instance.GetTextByKey("uSureTrashItem"), "TrashItemButton", false);
        SoundManager.Instance.PlayAlertSound();
    }

    private void TrashItemButton()
    {
        // Removes the item by the stored id, then lets the inventory panel refresh, then closes
        // the confirmation.
        GameManager.Instance.Game.Shop.RemoveItem(trashItemId);
        trashItemCaller.ItemsJustChanged();
        CloseButton();
    }

    public void ShowQuitWindow()
    {
        Open<GenericWindow>(genericWindow).InitializeOkCancelWindow(
            LocalizationManager.Instance.GetTextByKey("quitGame"),
            LocalizationManager.Instance.GetTextByKey("uSureQuitGame"), "QuitGameButton");
        SoundManager.Instance.PlayAlertSound();
    }

    private void QuitGameButton()
    {
        // Application.Quit has no effect when running in the Unity Editor.
        Application.Quit();
    }

    #endregion

    #region Trade and auction windows

    public void ShowBadOfferWarningWindow(MainGameCanvas caller, long offer)
    {
        Open<BadOfferWarningWindow>(badOfferWarningWindow).Initialize(caller, offer);
    }

    public void ShowEndTradeWindow(MainGameCanvas caller, Customer customer, long offer)
    {
        Open<EndTradeWindow>(endTradeWindow).Initialize(caller, customer, offer);
    }

    public void ShowAuctionInterruptedWindow(Auction caller)
    {
        Open<EndAuctionWindow>(endAuctionWindow).Initialize(caller, false);
    }

    public void ShowEndAuctionWindow(Auction caller, string winnerName, long price)
    {
        Open<EndAuctionWindow>(endAuctionWindow).Initialize(caller, true, winnerName, price);
    }

    public void ShowAuctionAdWindow(NewspaperAd caller, AuctionEvent auctionEvent)
    {
        Open<AuctionAdWindow>(auctionAdWindow).Initialize(caller, auctionEvent);
    }

    public void ShowAuctionSellFakeItemWindow(AuctionSell caller, int reputationChange)
    {
        Open<AuctionSellFakeItemWindow>(auctionSellFakeItemWindow).Initialize(caller, reputationChange);
    }

    #endregion

    #region Tablet windows

    public void ShowBeginTaskWindow(InfoPanelInventory caller, InventoryItemTask task)
    {
        Open<BeginTaskWindow>(beginTaskWindow).Initialize(caller, task);
    }

    public void ShowBuyNewShopWindow(TabletShopSection caller, BaseShop shop)
    {
        Open<BuyNewShopWindow>(buyNewShopWindow).Initialize(caller, shop);
    }

    public void ShowEmployeeWindow(TabletEmployeesSection caller, Employee employee, bool isTaskRunning)
    {
        Open<EmployeeWindow>(employeeWindow).Initialize(caller, employee, isTaskRunning);
    }

    public void ShowSkillIncrementWindow(TabletPlayerSection caller, PlayerSkill skill, int price)
    {
        Open<IncrementSkillWindow>(incrementSkillWindow).Initialize(caller, skill, price);
    }

    public void ShowHireEmployeeAdWindow(NewspaperAd caller, Employee employee)
    {
        Open<HireEmployeeAdWindow>(hireEmployeeAdWindow).Initialize(caller, employee);
    }

    public void ShowBaseItemDetailsWindow(Item item)
    {
        Open<BaseItemDetailsWindow>(baseItemDetailsWindow).Initialize(item);
    }

    #endregion

    #region Options

    public void ShowOptionsWindow()
    {
        Open<OptionsWindow>(optionsWindow).Initialize();
    }

    public void ShowGDPRWindow()
    {
        Open<GDPRWindow>(gdprWindow);
    }

    #endregion
}
