/*
 * A dialog with no logic of its own: Show opens it, and Hide or CloseThisUI closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIComingSoon : Dialog<UIComingSoon>
{
    public static void Show()
    {
        Open();
    }

    public static void Hide()
    {
        Close();
    }

    public void CloseThisUI()
    {
        Hide();
    }
}
