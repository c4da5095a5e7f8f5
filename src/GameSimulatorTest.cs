/*
 * Runs automated playthroughs of Game, repeating GAME_SIMULATOR_CYCLES times and logging the day
 * on which each run ended. Every cycle builds a fresh player from the chosen avatar, a starting
 * shop and a game at the set difficulty. Each simulated day starts the day, may buy one skill
 * increment and one shop upgrade if they cost little enough, opens the shop, and trades with
 * buyers and sellers at fixed prices derived from DEAL_THRESHOLD. It then ends the day, looping
 * until GameEnding leaves NONE. The iterator has no yield before the final yield break, so
 * StartCoroutine runs the entire simulation synchronously within Start.
 */
using System.Collections;
using UnityEngine;

public class GameSimulatorTest : MonoBehaviour {
    public bool go;

    /// <summary>
    /// These public fields are the simulation's tuning knobs and can be set in the inspector.
    /// </summary>
    public DifficultyLevel DIFFICULTY_LEVEL = DifficultyLevel.NORMAL;
    public int AVATAR_ID = 1;
    /// <summary>
    /// A deal threshold of 0.3 means the bot offers sellers 70% of FinalPrice and asks buyers for
    /// 130%.
    /// </summary>
    public float DEAL_THRESHOLD = 0.3f;
    public float UPGRADE_SKILL_THRESHOLD = 0.2f;
    public float UPGRADE_SHOP_THRESHOLD = 0.2f;
    public int GAME_SIMULATOR_CYCLES = 1;

    /// <summary>
    /// Cash is logged on every day that is a multiple of this value.
    /// </summary>
    int DAYS_FOR_LOGGING = 100;

    void Start() {
        if (!go) {
            return;
        }

        StartCoroutine(GameSimulator());
    }

    void OnDestroy() {
        StopCoroutine(GameSimulator());
    }

    IEnumerator GameSimulator() {
        // Holds the day on which each cycle ended, in cycle order.
        var result = new System.Collections.Generic.List<int>();        

        for (int i = 0; i < GAME_SIMULATOR_CYCLES; i++) {
            var avatar = DatabaseManager.Instance.DataService.GetAvatar(AVATAR_ID);
            var player = new Player("testPlayer", avatar.Charisma, avatar.Competence, avatar.Insight, avatar.Luck, avatar.Reputation, avatar.Id);
            var shop = new Shop(DatabaseManager.Instance.DataService.GetStartingShop());
            var game = new Game(player, shop, DIFFICULTY_LEVEL);
            // Starting items are assigned before the first day begins.
            game.AssignStartingItems();

            Debug.Log("Starting simulated game!");

            do {
                game.StartNewDay(false);

                // Increment player skill at different days
                var lower = 100;
                // Picks the incrementable skill with the lowest value below 100. The strict
                // comparison keeps the first such skill in enum order on ties. If no skill
                // qualifies, the flag stays false and the CHARISMA default is ignored.
                var chosenSkill = PlayerSkill.CHARISMA;
                var isChosenSkillValid = false;
                foreach (PlayerSkill skill in System.Enum.GetValues(typeof(PlayerSkill))) {
                    if (game.Player.IsSkillIncrementable(skill) && game.Player.GetSkillValue(skill) < lower) {
                        isChosenSkillValid = true;
                        lower = game.Player.GetSkillValue(skill);
                        chosenSkill = skill;
                    }
                }

                // The increment is bought only if its price is at most cash times
                // UPGRADE_SKILL_THRESHOLD; for example, cash 1000 at 0.2 allows a price up to 200.
                if (isChosenSkillValid && (game.Player.GetSkillIncrementPrice(chosenSkill) <= game.Cash * UPGRADE_SKILL_THRESHOLD)) {
                    var cash = game.Cash;
                    var levelUp = game.IncrementPlayerSkillByOne(chosenSkill);
                    // The amount paid is cash before minus cash after, so it reflects whatever the
                    // game actually deducted.
                    cash -= game.Cash;
                    Debug.Log("DAY " + game.Day + ": Increased " + chosenSkill + " to " + game.Player.GetSkillValue(chosenSkill) + " by paying " + cash + "." + (levelUp ? " LEVEL UP - " + game.FameLevel +" !" : ""));
                }

                // Upgrade shop at different days
                var nextBaseShop = DatabaseManager.Instance.DataService.GetNextBaseShop(game.Shop.BaseShop);
                // A null next shop skips the upgrade; otherwise the rent cost must fit within cash
                // times UPGRADE_SHOP_THRESHOLD.
                if (nextBaseShop != null && nextBaseShop.RentCost <= game.Cash * UPGRADE_SHOP_THRESHOLD) {
                    var cash = game.Cash;
                    var levelUp = game.BuyShop(nextBaseShop);
                    cash -= game.Cash;
                    Debug.Log("DAY " + game.Day + ": Upgraded shop to id " + game.Shop.BaseShop.Id + " by paying " + cash + "." + (levelUp ? " LEVEL UP - " + game.FameLevel + " !" : ""));
                }

                game.OpenShop(false);
                foreach (var customer in game.Customers) {
                    // Encounter and pawner customers are never traded with.
                    if (customer.Type == CustomerType.ENCOUNTER || customer.Type == CustomerType.PAWNER) {
                        continue;
                    }

                    if (customer.Type == CustomerType.BUYER) {
                        // Only a buyer with not valid condition or not valid InventoryItem needs to ask the player for a new InventoryItem
                        if (customer.HasInventoryItem && game.Shop.HasInventoryItem(customer.InventoryItem.Id) && !customer.InventoryItem.Locked) {
                            // Customer is prepared
                        } else if (!game.Shop.HasSellableItems()) {
                            continue; // Do not generate customer if there is no valid item to sell for the player.
                        } else {
                            CustomerGeneratorService.AssignNewItemForBuyerCustomer(customer, game.Difficulty, game.Shop, game.GetActiveEncounterEffectItemPriceModifier());
                        }
                    } else if (customer.Type == CustomerType.SELLER) {
                        // Sellers always receive a freshly generated item.
                        CustomerGeneratorService.AssignNewItemForSellerAndPawnerCustomer(customer, game.FameLevel, game.Difficulty, game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), game.GetActualPlayerSkillValue(PlayerSkill.INSIGHT), false, game.GetActiveEncounterEffectItemPriceModifier(), game.GetActiveEncounterEffectFakeItemModifier());
                    }

                    var trade = new Trade(customer, game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA));

                    // Player buys from a seller
                    if (customer.Type == CustomerType.SELLER) {
                        // Sellers are skipped while the inventory is full, since a purchase would
                        // have nowhere to go.
                        if (game.Shop.IsInventoryFull) {
                            continue;
                        }

                        // FinalPrice 100 at threshold 0.3 gives ceil(70) = 70. The offer is
                        // lowered to the available cash when cash is short.
                        var offeredPrice = System.Convert.ToInt64(Mathf.Ceil(customer.InventoryItem.Item.FinalPrice * (1 - DEAL_THRESHOLD)));
                        if (game.Cash < offeredPrice) {
                            offeredPrice = game.Cash;
                        }

                        // The bot pays its own price if the trade reaches a deal, takes any real
                        // customer offer (not -1) below that price, and walks away on the last
                        // call. Otherwise it repeats the same counter-offer; the loop also stops
                        // once the trade is flagged NoDeal.
                        while (!trade.NoDeal) {                            
                            if (trade.Deal) {
                                game.Buy(customer.InventoryItem, offeredPrice);
                                break;
                            } else if (trade.CustomerOffer > -1 && trade.CustomerOffer < offeredPrice) {
                                game.Buy(customer.InventoryItem, trade.CustomerOffer);
                                break;
                            } else if (trade.LastCall) {
                                break;
                            } else {
                                trade.CounterOffer(offeredPrice);
                            }
                        }

                    } else if (customer.Type == CustomerType.BUYER) {
                        // Player sells to a buyer
                        var offeredPrice = System.Convert.ToInt64(Mathf.Ceil(customer.InventoryItem.Item.FinalPrice * (1 + DEAL_THRESHOLD)));

                        // The price asked is ceil(FinalPrice × 1.3), so 100 becomes 130. The bot
                        // accepts a deal or any real customer offer above that price, and walks
                        // away on the last call.
                        while (!trade.NoDeal) {
                            if (trade.Deal) {
                                game.Sell(customer.InventoryItem, offeredPrice);
                                break;
                            } else if (trade.CustomerOffer > -1 && trade.CustomerOffer > offeredPrice) {
                                game.Sell(customer.InventoryItem, trade.CustomerOffer);
                                break;
                            } else if (trade.LastCall) {
                                break;
                            } else {
                                trade.CounterOffer(offeredPrice);
                            }
                        }
                    } else {
                        // Reached only by a customer type other than buyer, seller, encounter or
                        // pawner.
                        Debug.LogError("Unknown customer type...");
                    }

                }

                // The day is shown before it is completed, then the loop re-checks GameEnding.
                game.ShowEndDay();
                game.CompleteEndDay();
                if (game.Day % DAYS_FOR_LOGGING == 0) {
                    Debug.Log("DAY " + game.Day + " ended with cash " + game.Cash);
                }
            } while (game.GameEnding == EndGameType.NONE);

            // The ending day is recorded before the next cycle builds a new game.
            result.Add(game.Day);
            Debug.Log("Cycle #" + i + " ended at day " + game.Day + " with ending " + game.GameEnding);
        }

        Debug.Log(GAME_SIMULATOR_CYCLES + " cycle(s) ended, days: " + Utils.ListToString(result));
        yield break;
    }
}
