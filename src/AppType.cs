/// <summary>
/// Two values that select an app build variant.
/// </summary>
public enum AppType {
    GooglePlay_iOsFree, Amazon_iOsFull
}
