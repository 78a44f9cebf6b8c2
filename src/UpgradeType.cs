/// <summary>
/// Three upgrade categories, with values 0, 1 and 2 in the order declared.
/// </summary>
public enum UpgradeType {
    Time, Crashes, Unsigned
}
