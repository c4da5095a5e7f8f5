using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Localization;

public class AuctionBuySelection : MonoBehaviour
{
    #region Basic definition & references
    [SerializeField]
    private Transform auctionDoorsGroup;

    private List<Customer> auctionList = new List<Customer>();
    private List<Customer> completedAuctionList = new List<Customer>();
    private bool exitAuctionAfterFade;

    private Customer currentAuction;
    #endregion

    public void Initialize(int itemsNumber)
    {
        auctionList = new List<Customer>();
        completedAuctionList = new List<Customer>();

        auctionList =
            CustomerGeneratorService.GenerateAuctionSellerCustomers(itemsNumber, AuctionType.BUY, GameManager.Instance.Game.FameLevel, GameManager.Instance.Game.Difficulty, GameManager.Instance.Game.Shop, GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier());

        PopulateScene();
    }
    #region Utility
    public void PopulateScene()
    {
        int itemToInitializeNumber = auctionList.Count;

        for (int i = 0; i < auctionDoorsGroup.childCount; i++)
        {
            // Doors are filled in child order; doors beyond the number of auctions are hidden.
            // This assumes there are no more auctions than doors.
            if (itemToInitializeNumber > 0)
            {
                auctionDoorsGroup.GetChild(i).gameObject.SetActive(true);

                // An empty message means the door can be entered; otherwise the text explains why
                // it is locked.
                string message = CheckAuctionInteractability(auctionList[i]);

                auctionDoorsGroup.GetChild(i).GetComponent<AuctionDoor>().Initialize(auctionList[i], string.IsNullOrEmpty(message), message);
                itemToInitializeNumber--;
            }
            else
            {
                auctionDoorsGroup.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    private string CheckAuctionInteractability(Customer auctionToCheck)
    {
        // Controllo che l'asta selezionata non sia già stata svolta, nel caso sostituisce il tooltip (se esso è vuoto) con un messaggio che la asta è stata già svolta e non entra se selezionata
        if (completedAuctionList.Find(x => (x == auctionToCheck)) != null)
        {
            return LocalizationManager.Instance.GetTextByKey("sold");
        }
        // Controllo che l'inventario non sia pieno
        else if (GameManager.Instance.Game.Shop.IsInventoryFull)
        {
            return TextService.InsufficientSomething(TextService.InventorySlots());
        }

        return "";
    }
    #endregion

    #region Contextual menu button
    public void JoinAuction(Customer auction)
    {
        currentAuction = auction;
        // Valore di default che serve nel caso di uscita da crowd scene e da item selection
        exitAuctionAfterFade = false;
        // Fa partire il fade che a sua volta, tramite eventi interni, svolge le seguenti azioni...
        // 1 fa partire l'animazione che nasconde il menù a tendina contestuale e mostra solo la "porta" della asta selezionata
        // 2 Esegue una Coroutine che, alla fine del fade, prepara la schermata di asta Buy o Sell a seconda dell'AuctionType
        FaderCanvas.Instance.Fade(this.gameObject);
        // The auction is marked completed as soon as it is joined, so leaving early still makes
        // that door show as sold.
        completedAuctionList.Add(auction);

        SoundManager.Instance.PlayAuctionSelectSound();
    }
    public void ExitButton()
    {
        exitAuctionAfterFade = true;
        FaderCanvas.Instance.Fade(this.gameObject);
    }
    /// <summary>
    /// Called by the fader when the fade finishes; exitAuctionAfterFade chooses between leaving the
    /// auction area and starting the selected auction.
    /// </summary>
    private void ExecuteAfterFade()
    {
        if (exitAuctionAfterFade)
        {
            SoundManager.Instance.PlayAuctionExitSound();
            transform.GetComponentInParent<AuctionCanvas>().ReadyToExit();
        }
        else
        {
            transform.GetComponentInParent<AuctionCanvas>().ReadyToStartAuctionBuy(currentAuction);
        }
    }
    #endregion

    #region Keys
    private IEnumerator LeaveAuctionKeyWatcher()
    {
        // Loops for as long as the object is active and triggers ExitButton on every press of the
        // no-deal key.
        while (true)
        {
            yield return new WaitUntil(() => (ControlsService.GetNoDealKeyPressed()));

            ExitButton();
            yield return null;
        }
    }
    private void OnEnable()
    {
        StartCoroutine(LeaveAuctionKeyWatcher());
    }

    private void OnDisable()
    {
        // StopCoroutine is given a new iterator, so it does not match the running watcher;
        // disabling the object already stops it.
        StopCoroutine(LeaveAuctionKeyWatcher());
    }

    private void OnDestroy()
    {
        StopCoroutine(LeaveAuctionKeyWatcher());
    }
    #endregion
}
