/// <summary>
/// Day is 0, so it is the default value.
/// </summary>
public enum TimeOfDay {
    Day, Night
}
