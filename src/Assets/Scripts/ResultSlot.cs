// One record on a result popup or screenshot: its icon, title and value.
public class ResultSlot
{
    UISprite img;
    UILabel title;
    UILabel score;

    public ResultSlot(UISprite img, UILabel title, UILabel score)
    {
        this.img = img;
        this.title = title;
        this.score = score;
    }

    public void refresh(string img_name, string title, string score)
    {
        img.spriteName = img_name;
        this.title.text = title;
        this.score.text = score;
    }
}
