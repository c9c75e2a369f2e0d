namespace PopupApp
{
    /// <summary>
    /// The PRO introduction with its buy buttons, as shown on starting.
    /// </summary>
    public class GALLANEXPopupIntroduceAndAskProOnStarting : GALLANEXPopUpBuyPro
    {
    }

    /// <summary>
    /// The PRO introduction with its buy buttons; IsAccept when a purchase went through.
    /// </summary>
    public class GALLANEXPopupIntroduceAndAskPro : GALLANEXPopUpBuyPro
    {
        public bool IsAccept { get { return IsBuySuccess; } }
    }
}
