// A new record of a finished game, as the result popups and the screenshot show it.
public class ResultData
{
    RECORD_TYPE type;
    int value;

    public ResultData(RECORD_TYPE type, int value)
    {
        this.type = type;
        this.value = value;
    }

    public string get_img_name()
    {
        switch (type)
        {
            case RECORD_TYPE.LONGEST: return "icon_longest";
            case RECORD_TYPE.COMBO: return "icon_combo";
            default: return "icon_bestscore";
        }
    }

    public string get_title()
    {
        switch (type)
        {
            case RECORD_TYPE.LONGEST: return Localization.Get("record_longest");
            case RECORD_TYPE.COMBO: return Localization.Get("record_combo");
            default: return Localization.Get("record_best_score");
        }
    }

    public string get_value()
    {
        return type == RECORD_TYPE.LONGEST ? string.Format("{0:N0}m", value) : value.ToString("N0");
    }
}
