/*
 * Wraps the Unibiller billing library for a car-selection screen. Start subscribes to its events
 * and calls Unibiller.Initialise once a second until onBillerReady fills items and sets ready.
 * Restored and completed purchases map an item's index in items to one of three car collections of
 * 30 (0–29, 30–59, 60–89). They store an unlock flag in PlayerPrefs and, when carSelector is
 * assigned, update that car on the carSelector component. OnGUI draws a price button that starts a
 * purchase and shows msg for three seconds after each subscribed billing outcome.
 */
using UnityEngine;

public class IAPscript : MonoBehaviour {

private int X, Y; 
public GameObject carSelector;
public Texture[] tex;
PurchasableItem[] items;
public int item;
public int itemPrize;
public bool showMsg;
public bool tekoop;
public bool ready;
public bool canShow;
public GUIStyle styleKoop;
public GUIStyle styleMsg;
public string msg;
public int aantalItems;

void Start()
{
    // Without the inventory resource the object disables itself and returns before subscribing, so
    // none of the billing handlers run.
    if (Resources.Load("unibillInventory.json") == null) {
        Debug.LogError("You must define your purchasable inventory within the inventory editor!");
        gameObject.SetActive(false);
        return;
    }
    
    X = Screen.width;
    Y = Screen.height;
    // Font sizes scale with the screen size captured here; on 1920x1080 the message font is 64 and
    // the buy-button font 27, after integer division.
    styleMsg.fontSize = X / 30;
    styleKoop.fontSize = Y / 40;

    Unibiller.onBillerReady += onBillerReady;
    Unibiller.onTransactionsRestored += onTransactionsRestored;
	Unibiller.onPurchaseFailed += onFailed;
	Unibiller.onPurchaseCompleteEvent += onPurchased;
    Unibiller.onPurchaseDeferred += onDeferred;
    // The first initialisation attempt is delayed one second, and init then reschedules itself.
    Invoke("init", 1);
}

void init() {
    // ready is set only by onBillerReady, so this loop calls Initialise again every second until
    // the biller reports back.
    if(!ready) {
        Unibiller.Initialise();
        Invoke("init", 1);
    }
}
	
		public void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}

void onBillerReady(UnibillState state) {
    Debug.Log("onBillerReady:" + state );
    // items stays null until this runs; OnGUI checks ready before reading it.
    items = Unibiller.AllPurchasableItems;
    ready = true;
}

void onTransactionsRestored (bool success) {
    // Index a picks the collection and key: 0–29 writes carLock{a}, 30–59 writes 2carLock{a-30},
    // and 60–89 writes 3carLock{a-60}. For example, a = 42 writes 2carLock12, and items past index
    // 89 are skipped.
    for(int a=0; a < items.Length; a++) {

	  if (Unibiller.GetPurchaseCount(items[a]) > 0) {
        if(a <= 29) {
            PlayerPrefs.SetInt("carLock" + a.ToString("F0"), 1);
            if (carSelector != null) {
                // Assigning the collection's carTexture and setting key updates the selector's car
                // as unlocked.
                carSelector.GetComponent<carSelector>().car[a].renderer.material.mainTexture = carSelector.GetComponent<carSelector>().carTexture[a];
                carSelector.GetComponent<carSelector>().key[a] = true;
            }
        }
        else if(a <= 59) {
            PlayerPrefs.SetInt("2carLock" + (a-30).ToString("F0"), 1);
            if (carSelector != null) {
                carSelector.GetComponent<carSelector>().car2[a-30].renderer.material.mainTexture = carSelector.GetComponent<carSelector>().carTexture2[a-30];
                carSelector.GetComponent<carSelector>().key2[a-30] = true;
            }
        }
        else if(a <= 89) {
            PlayerPrefs.SetInt("3carLock" + (a-60).ToString("F0"), 1);
            if (carSelector != null) {
                carSelector.GetComponent<carSelector>().car3[a-60].renderer.material.mainTexture = carSelector.GetComponent<carSelector>().carTexture3[a-60];
                carSelector.GetComponent<carSelector>().key3[a-60] = true;
            }
        }
    }
  }
    
    Debug.Log("Transactions restored.");
    showMsg = true;
    msg = "Transactions restored";
    // msgFalse clears showMsg after three seconds, which hides the box drawn in OnGUI.
    Invoke("msgFalse", 3);
}

void onPurchased (Unibill.PurchaseEvent e) {
    print(e);
    Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
    Debug.Log("Receipt: " + e.Receipt);
    Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
    // The purchased item is found by comparing it against each entry of items to get index a,
    // which selects the collection and PlayerPrefs key. The carSelector arrays below are indexed
    // with the item field that OnGUI set when the button was pressed.
    for(int a=0; a < items.Length; a++) {
        if(e.PurchasedItem == items[a]) {
         if(a <= 29) {
            PlayerPrefs.SetInt("carLock" + a.ToString("F0"), 1);
            if (carSelector != null) {
                carSelector.GetComponent<carSelector>().car[item].renderer.material.mainTexture = carSelector.GetComponent<carSelector>().carTexture[item];
                carSelector.GetComponent<carSelector>().key[item] = true;
            }
         }
        else if(a <= 59) {
            PlayerPrefs.SetInt("2carLock" + (a-30).ToString("F0"), 1);
            if (carSelector != null) {
                carSelector.GetComponent<carSelector>().car2[item-30].renderer.material.mainTexture = carSelector.GetComponent<carSelector>().carTexture2[item-30];
                carSelector.GetComponent<carSelector>().key2[item-30] = true;
            }
        }
        else if(a <= 89) {
            PlayerPrefs.SetInt("3carLock" + (a-60).ToString("F0"), 1);
            if (carSelector != null) {
                carSelector.GetComponent<carSelector>().car3[item-60].renderer.material.mainTexture = carSelector.GetComponent<carSelector>().carTexture3[item-60];
                carSelector.GetComponent<carSelector>().key3[item-60] = true;
            }
        }
           
    
        }
    }

    showMsg = true;
    msg = "Purchase succesfull";
    Invoke("msgFalse", 3);
}

void onCancelled (PurchasableItem item) {
    Debug.Log("Purchase cancelled: " + item.Id);
    showMsg = true;
    msg = "Purchase cancelled";
    Invoke("msgFalse", 3);
}

/// <summary>
/// Results come back through onTransactionsRestored.
/// </summary>
public void restore() {
    Unibiller.restoreTransactions();
}

void onDeferred (PurchasableItem item) {
    Debug.Log("Purchase deferred blud: " + item.Id);
    showMsg = true;
    msg = "Purchase deferred blud";
    Invoke("msgFalse", 3);
}

void onFailed (Unibill.PurchaseFailedEvent item) {
    Debug.Log("Purchase failed: " + item.PurchasedItem.Id);
    showMsg = true;
    msg = "Purchase failed";
    Invoke("msgFalse", 3);
}

void msgFalse() {
    showMsg = false;
}

void OnGUI()
{
    if (tekoop && ready && canShow) {
        // The button sits in the bottom-right corner, X/7 wide and X/14 tall with a Y/50 margin.
        // On 1920x1080 it is 274x137 at (1625, 922), labelled with the local price of
        // items[itemPrize].
        if (GUI.Button(new Rect(X - X / 7 - Y / 50, Y - X / 14 - Y / 50, X / 7, X / 14), items[itemPrize].isoCurrencySymbol + " " + items[itemPrize].priceInLocalCurrency.ToString("F2"), styleKoop))
        {
        aantalItems = items.Length;
        // collection and selectedCar are turned into the flat items index, so collection 1 with
        // selectedCar 4 gives item 34. Any other collection value leaves item unchanged.
        if (carSelector.GetComponent<carSelector>().collection == 0) {
            item = carSelector.GetComponent<carSelector>().selectedCar;
        } else if (carSelector.GetComponent<carSelector>().collection == 1) {
            item = carSelector.GetComponent<carSelector>().selectedCar + 30;
        } else if (carSelector.GetComponent<carSelector>().collection == 2) {
            item = carSelector.GetComponent<carSelector>().selectedCar + 60;
        }
                
        Unibiller.initiatePurchase(items[item], string.Empty);
        }
    }
    if (showMsg) {
        // The box runs from -X/100 to 1.05X wide, past both screen edges, and is Y/10 tall and
        // centred vertically.
        GUI.Box(new Rect(-X / 100, Y / 2 - Y / 20, X * 1.05f, Y / 10), msg, styleMsg);
        }
}
}
