// Stand-in for NGUI: a text label.
public class UILabel : UIWidget
{
    string mText;

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }
}
