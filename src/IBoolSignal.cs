/// <summary>
/// Declares a boolean signal that can be read and a call that resets it.
/// </summary>
public interface IBoolSignal
{
    bool getBoolSignal();
    void resetBoolSignal();
}
