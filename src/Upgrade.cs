/*
 * Holds one upgrade's display settings and prices. GetLevel turns a level index into a label:
 * seconds for Time, a count for Crashes, a percentage for Unsigned, and "Not available" for any
 * other type.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Upgrade
{
    public string name;
    public UpgradeType type;
    public Text priceText, levelText;
    public Image progressImage;
    public int[] prices;

    //Достигнутый ограничением уровень
    public string GetLevel(int index)
    {
        // Any type without a case falls back to this label.
        string result = "Not available";
        switch (type)
        {
            case UpgradeType.Time:
                // Index 2 gives "5s".
                result = (index + 3).ToString() + "s";
                break;
            case UpgradeType.Crashes:
                result = (index + 1).ToString();
                break;
            case UpgradeType.Unsigned:
                // Each level takes 2 points off 50: index 5 gives "40%".
                result = (50 - 2*index).ToString() + "%";
                break;
        }
        return result;
        
    }
}
