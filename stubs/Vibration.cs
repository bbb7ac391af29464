// Stand-in for the phone's vibrator: a device, not here. It prints each pulse so a run shows it.
public static class Vibration
{
    public static void Vibrate(long milliseconds)
    {
        System.Console.WriteLine("Vibration: " + milliseconds + " ms");
    }
}
