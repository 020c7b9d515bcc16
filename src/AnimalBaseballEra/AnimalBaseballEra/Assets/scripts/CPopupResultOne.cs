public class CPopupResultOne : CPopupResult
{
    protected override UI_STATE state { get { return UI_STATE.POPUP_RESULT_ONE; } }
    protected override SHARE_TYPE share_type { get { return SHARE_TYPE.GAME_OVER; } }

    public void refresh(ResultData data1)
    {
        refresh_slots(data1);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_RESULT_ONE);
    }
}
