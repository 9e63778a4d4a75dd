// Adds a button to the scene that allows you to start a purchase and verify the receipt
using UnityEngine;
using System.Collections.Generic;

[RequireComponent ( typeof( Button ) )]
public class EpisodeButton : MonoBehaviour
{
	/// <summary>
	/// Signature of the callback that ValidatingReceipt invokes once the content is marked as
	/// purchased, so the owner can rebuild its view of the content.
	/// </summary>
	public delegate void ReloadDelegate();
    
    private const bool validateReceipt = false;
    /// <summary>
    /// Describes the product this button sells or plays. Its SaveGameIndex selects both the label
    /// text and the slot in SaveGameGlobals.Instance.DLCPurchased, and its ProductIdentifier is
    /// matched against store products and saved transactions.
    /// </summary>
    public EpisodesManager.GameContent gamecontent = null;
    /// <summary>
    /// Set by OnButtonClicked and consumed in Update, so a click reaches the current state during
    /// the frame loop. Several clicks within one frame collapse into a single OnButtonClicked call.
    /// </summary>
    private bool buttonClicked = false;

    public ReloadDelegate reloadDelegate = null;
    /// <summary>
    /// Other buttons that the states enable and disable together with this one, for example while a
    /// purchase is in flight.
    /// </summary>
    public List<Button> buttons = new List<Button>();

    /// <summary>
    /// Holds the last product in a received product list whose identifier matches gamecontent. It
    /// keeps its earlier value when a list has no match.
    /// </summary>
    public StoreKitProduct Product
    {
        get;
        private set;
    }
    /// <summary>
    /// OnButtonInit calls Init only when this is false. While it is true, an outside caller must
    /// call Init to leave NullState.
    /// </summary>
    private bool instantiatedFromCode = true;
    /// <summary>
    /// Each store callback, frame update and click is forwarded to the current state, so what an
    /// event does depends on which state is active.
    /// </summary>
    public interface State
    {
        void EnterState(EpisodeButton eb);
        void LeaveState(EpisodeButton eb);
        void productListReceived(EpisodeButton eb, List<StoreKitProduct> productList);
		void receiptValidationSuccessful(EpisodeButton eb);
		void receiptValidationFailed(EpisodeButton eb, string error);
		void purchaseFailed(EpisodeButton eb, string error);
		void purchaseCancelled(EpisodeButton eb, string error);
		void purchaseSuccessful(EpisodeButton eb, string productIdentifier, string receipt, int quantity);
		void Update(EpisodeButton eb);
        void OnButtonClicked(EpisodeButton eb);
    }
    
    /// <summary>
    /// Gives every event a no-op default, so each state overrides only the events it reacts to. It
    /// is also the starting state until Init runs.
    /// </summary>
    class NullState : State
    {
        public virtual void EnterState(EpisodeButton eb){}
        public virtual void LeaveState(EpisodeButton eb){}
        public virtual void productListReceived(EpisodeButton eb, List<StoreKitProduct> productList){}
        public virtual void receiptValidationSuccessful(EpisodeButton eb){}
        public virtual void receiptValidationFailed(EpisodeButton eb, string error){}
        public virtual void purchaseFailed(EpisodeButton eb, string error){}
        public virtual void purchaseCancelled(EpisodeButton eb, string error){}
        public virtual void purchaseSuccessful(EpisodeButton eb, string productIdentifier, string receipt, int quantity){}
        public virtual void Update(EpisodeButton eb){}
        public virtual void OnButtonClicked(EpisodeButton eb){}
    }
    private State mCurrentState = new NullState();
    
    /// <summary>
    /// Entered when extra content (SaveGameIndex above 0) is shown in freemium mode. It turns this
    /// button off, turns it back on when the state is left, and ignores every event.
    /// </summary>
    class DisabledState : NullState
    {
        public override void EnterState(EpisodeButton eb)
        {
            eb.GetComponent<Button>().SetEnabled(false);
        }
        public override void LeaveState(EpisodeButton eb)
        {
            eb.GetComponent<Button>().SetEnabled(true);
        }
        public override void productListReceived(EpisodeButton eb, List<StoreKitProduct> productList)
        {
        }
        public override void receiptValidationSuccessful(EpisodeButton eb)
        {
        }
        public override void receiptValidationFailed(EpisodeButton eb, string error)
        {
        }
        public override void purchaseFailed(EpisodeButton eb, string error)
        {
        }
        public override void purchaseCancelled(EpisodeButton eb, string error)
        {
        }
        public override void purchaseSuccessful(EpisodeButton eb, string productIdentifier, string receipt, int quantity)
        {
        }
        public override void Update(EpisodeButton eb)
        {
        }
        public override void OnButtonClicked(EpisodeButton eb)
        {
        }
    }
    
    
    class Buy : NullState
    {
        public override void EnterState(EpisodeButton eb)
        {
            // The label text is a localization key, not display text. Index 0 and 1 choose
            // different keys, and any other index leaves the label text unchanged.
            eb.GetComponent<Button>().textLabel.textFromLocal = true;

            if(eb.gamecontent.SaveGameIndex == 0)
            {
                eb.GetComponent<Button>().textLabel.Text = "BUY_IT_NOW";
            }
            else if(eb.gamecontent.SaveGameIndex == 1)
            {
                eb.GetComponent<Button>().textLabel.Text = "BUY_IT_NOW_DLC1";
            }

            eb.GetComponent<Button>().SetEnabled(true);


            foreach (Button button in eb.buttons)
                button.SetEnabled(true);
        }
        /// <summary>
        /// Switches to Purchasing before asking the store to buy one unit. Any purchase result is
        /// then handled by Purchasing, which reacts to it, rather than by Buy, which ignores
        /// purchase results.
        /// </summary>
        public override void OnButtonClicked(EpisodeButton eb)
        {
            eb.ChangeState(new Purchasing());
            StoreKitBinding.purchaseProduct(eb.gamecontent.ProductIdentifier, 1);
        }        
    }
    class Purchasing : NullState
    {
        /// <summary>
        /// Locks every button while the store works. In the editor, where no store replies, it goes
        /// straight on to ValidatingReceipt, so the content is unlocked without a real purchase.
        /// </summary>
        public override void EnterState(EpisodeButton eb)
        {
            eb.GetComponent<Button>().SetEnabled(false);
            foreach (Button button in eb.buttons)
                button.SetEnabled(false);            

            if (Application.isEditor)
                eb.ChangeState(new ValidatingReceipt());            
        }
        /// <summary>
        /// Both failure and cancellation re-enable the other buttons and return to Buy, which also
        /// re-enables this button and restores the buy label.
        /// </summary>
        public override void purchaseFailed(EpisodeButton eb, string error)
        {
            foreach (Button button in eb.buttons)
                button.SetEnabled(true);
            eb.ChangeState(new Buy());
        }
        public override void purchaseCancelled(EpisodeButton eb, string error)
        {
            foreach (Button button in eb.buttons)
                button.SetEnabled(true);
            eb.ChangeState(new Buy());
        }
        /// <summary>
        /// The receipt, quantity and identifier are not used here. Any success reported while
        /// purchasing moves on to unlocking.
        /// </summary>
        public override void purchaseSuccessful(EpisodeButton eb, string productIdentifier, string receipt, int quantity)
        {
            eb.ChangeState(new ValidatingReceipt());
            
        }
    }
    class ValidatingReceipt : NullState
    {
        /// <summary>
        /// Calls its own success handler straight away, so entering this state is enough to mark
        /// the content as owned. A later validation callback from the store repeats the same save.
        /// </summary>
        public override void EnterState(EpisodeButton eb)
        {
            eb.GetComponent<Button>().SetEnabled(false);
            receiptValidationSuccessful(eb);
        }
        public override void LeaveState(EpisodeButton eb)
        {
            // Hides the activity view and re-enables the other buttons, whichever state comes
            // next.
            EtceteraBinding.hideActivityView();
            foreach (Button button in eb.buttons)
                button.SetEnabled(true);            
        }
        public override void receiptValidationSuccessful(EpisodeButton eb)
        {
            // The value 1 in the slot chosen by SaveGameIndex is the owned flag that
            // AlreadyPurchased checks. Saving right away keeps the flag across restarts. The
            // reload delegate is optional and skipped when null.
            SaveGameGlobals.Instance.DLCPurchased[eb.gamecontent.SaveGameIndex] = 1;
            SaveGameGlobals.Instance.Save();

            if(eb.reloadDelegate != null)
                eb.reloadDelegate();
        }
        public override void receiptValidationFailed(EpisodeButton eb, string error)
        {
            eb.ChangeState(new Buy());
        }
    }

    class Play : NullState
    {
        public override void EnterState(EpisodeButton eb)
        {
            foreach (Button button in eb.buttons)
                button.SetEnabled(true);            

            eb.GetComponent<Button>().textLabel.textFromLocal = true;
            
            eb.GetComponent<Button>().textLabel.Text = "PLAY";
            eb.GetComponent<Button>().SetEnabled( true );
        }

        /// <summary>
        /// Makes this content the selected one and records its product identifier as the current
        /// episode before the world map loads.
        /// </summary>
        public override void OnButtonClicked(EpisodeButton eb)
        {
            EpisodesManager.Instance.SelectContent(eb.gamecontent);
            ProgressManager.SetCurrentEpisode(eb.gamecontent.ProductIdentifier);
			LoadLevelHelper.LoadWorldMap();
        }
    }
    class InitState : NullState
    {
        /// <summary>
        /// Checks the saved flag first, so the store is asked only when the flag is not set. A
        /// matching saved transaction writes the flag and saves it, so later calls return at the
        /// first check. For example, if the flag is 0 and a saved transaction has the same
        /// ProductIdentifier, the method sets the flag to 1 and returns true.
        /// </summary>
        static bool AlreadyPurchased(EpisodeButton eb)
        {
            if(SaveGameGlobals.Instance.DLCPurchased[eb.gamecontent.SaveGameIndex] == 1)
                return true;

            List<StoreKitTransaction> saveTransactions = StoreKitBinding.getAllSavedTransactions();
            foreach(StoreKitTransaction transaction in saveTransactions)
            {
                if(transaction.productIdentifier == eb.gamecontent.ProductIdentifier)
                {
                    SaveGameGlobals.Instance.DLCPurchased[eb.gamecontent.SaveGameIndex] = 1;
                    SaveGameGlobals.Instance.Save();                    
                    return true;
                }
            }
            
            return false;
        }

        public override void EnterState(EpisodeButton eb)
        {
            eb.GetComponent<Button>().textLabel.textFromLocal = true;
            
            if(eb.gamecontent.SaveGameIndex == 0)
            {
                eb.GetComponent<Button>().textLabel.Text = "BUY_IT_NOW";
            }
            else if(eb.gamecontent.SaveGameIndex == 1)
            {
                eb.GetComponent<Button>().textLabel.Text = "BUY_IT_NOW_DLC1";
            }

            // The other buttons stay disabled until a later state enables them.
            foreach (Button button in eb.buttons)
                button.SetEnabled(false);

            // Extra content (index 1 or above) in freemium mode is shown disabled, and the
            // purchase and store checks are skipped.
            if(eb.gamecontent.SaveGameIndex > 0 && SaveGameGlobals.Instance.isFreemium == 1)
            {
                    eb.ChangeState(new DisabledState());
                    return;
            }
            
            
            // Unpurchased content waits here for the product list (Buy) unless the store can't pay.
            if (AlreadyPurchased(eb))
                eb.ChangeState(new Play());
            else if (!StoreKitBinding.canMakePayments())
                eb.ChangeState(new CantMakePayment());
        }
        public override void LeaveState(EpisodeButton eb)
        {
            
            // Hides the activity view before any later state is entered.
            EtceteraBinding.hideActivityView();
            base.LeaveState(eb);
        }
        /// <summary>
        /// Buy is offered only when the store lists this exact product identifier. Otherwise the
        /// button shows ProductUnavailable. For example, a list holding only other identifiers
        /// reaches the ProductUnavailable branch.
        /// </summary>
        public override void productListReceived(EpisodeButton eb, List<StoreKitProduct> productList)
        {
            foreach (StoreKitProduct p in productList)
            {
                if (p.productIdentifier == eb.gamecontent.ProductIdentifier)
                {
                    eb.ChangeState(new Buy());                    
                    return;
                }
            }
            eb.ChangeState(new ProductUnavailable());
        }
    }
    class CantMakePayment : NullState
    {
        /// <summary>
        /// Disables this button but leaves the other buttons usable.
        /// </summary>
        public override void EnterState(EpisodeButton eb)
        {
            eb.GetComponent<Button>().SetEnabled(false);

            foreach (Button button in eb.buttons)
                button.SetEnabled(true);
            
        }
        /// <summary>
        /// Checks the store every frame and restarts from InitState as soon as payments become
        /// possible, which runs the purchase check again.
        /// </summary>
        public override void Update(EpisodeButton eb)
        {
            if (StoreKitBinding.canMakePayments())
            {
                eb.ChangeState(new InitState());
            }
        }
    }
    
    class WifiUnavailable : NullState
    {
        /// <summary>
        /// Looks like the Buy state, but a click only shows a localized network alert and never
        /// starts a purchase.
        /// </summary>
        public override void EnterState(EpisodeButton eb)
        {
            eb.GetComponent<Button>().SetEnabled( true );
            eb.GetComponent<Button>().textLabel.textFromLocal = true;
            
            if(eb.gamecontent.SaveGameIndex == 0)
            {
                eb.GetComponent<Button>().textLabel.Text = "BUY_IT_NOW";
            }
            else if(eb.gamecontent.SaveGameIndex == 1)
            {
                eb.GetComponent<Button>().textLabel.Text = "BUY_IT_NOW_DLC1";
            }

            foreach (Button button in eb.buttons)
                button.SetEnabled(true);
        }
        public override void Update(EpisodeButton eb)
        {
        }
        public override void OnButtonClicked(EpisodeButton eb)
        {
            EtceteraBinding.hideActivityView();
            EtceteraBinding.showAlertWithTitleMessageAndButton(LocalizationManager.GetInstance().GetLocalizedText("NETWORK_UNAVAILABLE_TITLE").str, 
                LocalizationManager.GetInstance().GetLocalizedText("NETWORK_UNAVAILABLE_BODY").str, 
                LocalizationManager.GetInstance().GetLocalizedText("NETWORK_UNAVAILABLE_BUTTON").str);
        }
        
    }
    class ProductUnavailable : NullState
    {
        
        /// <summary>
        /// Re-enables the other buttons and shows the unavailable key. This button's enabled state
        /// is left as it was.
        /// </summary>
        public override void EnterState(EpisodeButton eb)
        {
            foreach (Button button in eb.buttons)
                button.SetEnabled(true);            
            
            eb.GetComponent<Button>().textLabel.textFromLocal = true;           
            eb.GetComponent<Button>().textLabel.Text = "PRODUCTUNAVAILABLE";
        }
    }
    
    void Awake()
    {  
        // Resets to the no-op state, so events that arrive before Init do nothing.
        mCurrentState = new NullState();
    }

    /// <summary>
    /// Leaves the old state before the new one is assigned and entered. An EnterState may call
    /// ChangeState again, for example Purchasing moving on to ValidatingReceipt in the editor. The
    /// nested call then leaves the state that has just been entered. A null state is skipped on
    /// both sides, but the event forwarders call mCurrentState without a null check.
    /// </summary>
    public void ChangeState(State newState)
    {
        if (mCurrentState != null)
        {
            mCurrentState.LeaveState(this);
        }
        mCurrentState = newState;
        if (mCurrentState != null)
        {
            mCurrentState.EnterState(this);
        }
    }
    
    // Use this for initialization
    void Start()
    {


        // These six subscriptions are the same handlers that OnDisable removes, so each enable and
        // disable cycle must pair them.
        StoreKitManager.purchaseSuccessful += purchaseSuccessful;
        StoreKitManager.purchaseCancelled += purchaseCancelled;
        StoreKitManager.purchaseFailed += purchaseFailed;
        StoreKitManager.receiptValidationFailed += receiptValidationFailed;
        StoreKitManager.receiptValidationSuccessful += receiptValidationSuccessful;
        StoreKitManager.productListReceived += productListReceived;
    }

    void OnButtonInit()
    {
        if(!instantiatedFromCode)
        {
            Init();        
        }
    }

    public void Init()
    {
        ChangeState(new InitState());
    }

    void OnDisable()
    {
        StoreKitManager.purchaseSuccessful -= purchaseSuccessful;
        StoreKitManager.purchaseCancelled -= purchaseCancelled;
        StoreKitManager.purchaseFailed -= purchaseFailed;
        StoreKitManager.receiptValidationFailed -= receiptValidationFailed;
        StoreKitManager.receiptValidationSuccessful -= receiptValidationSuccessful;
        StoreKitManager.productListReceived -= productListReceived;

    }

    /// <summary>
    /// Caches the matching product before it forwards the event, so Product is already set when the
    /// state reacts to the list.
    /// </summary>
    void productListReceived(List<StoreKitProduct> productList)
    {
        Debug.Log("total productsReceived: " + productList.Count);
        foreach (StoreKitProduct product in productList)
        {
            if (product.productIdentifier == gamecontent.ProductIdentifier)
            {
                Product = product;
            }
        }
        
        // Every store event is forwarded to whichever state is current at that moment. States that
        // do not expect the event ignore it through the NullState defaults.
        mCurrentState.productListReceived(this, productList);
    }
    

    void receiptValidationSuccessful()
    {
        Debug.Log("receipt validation successful");
        mCurrentState.receiptValidationSuccessful(this);
    }

    void receiptValidationFailed(string error)
    {
        Debug.Log("receipt validation failed with error: " + error);
        mCurrentState.receiptValidationFailed(this, error);
    }

    // Listener fires when a purchase fails
    void purchaseFailed(string error)
    {
        Debug.Log("purchase failed with error: " + error);
        mCurrentState.purchaseFailed(this, error);
    }

    // Listener fires if the purchase is cancelled
    void purchaseCancelled(string error)
    {
        Debug.Log("purchase cancelled with error: " + error);
        mCurrentState.purchaseCancelled(this, error);
    }

    // Listener fires if the purchase is successful
    void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
    {
        Debug.Log("purchased product: " + productIdentifier + ", quantity: " + quantity);
        
        
        mCurrentState.purchaseSuccessful(this, productIdentifier, receipt, quantity);
    }

    void Update()
    {
        // The state's per-frame work runs before any pending click. A click is therefore handled
        // in the state that results from this frame's Update, for example the new InitState after
        // CantMakePayment sees that payments are possible.
        mCurrentState.Update(this);
        if(buttonClicked)
        {
            mCurrentState.OnButtonClicked(this);
            buttonClicked = false;
        }
    }

    
    /// <summary>
    /// Only sets the flag. The click is acted on in the next Update.
    /// </summary>
    void OnButtonClicked()
    {
        buttonClicked = true;
    }
}
