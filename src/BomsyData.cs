/// <summary>
/// Game-wide constants.
/// </summary>
public static class BomsyData
{
    // outline width of player previews
    public static float outlineSizePreview = 0.03f;
}
