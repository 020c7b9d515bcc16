public class CPopupResultThree : CPopupResult
{
    protected override UI_STATE state { get { return UI_STATE.POPUP_RESULT_THREE; } }
    protected override SHARE_TYPE share_type { get { return SHARE_TYPE.NEW_RECORD_3; } }

    public void refresh(ResultData data1, ResultData data2, ResultData data3)
    {
        refresh_slots(data1, data2, data3);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_RESULT_THREE);
    }
}
