namespace ILVSLib.ilAppSettings
{
    /// <summary>
    /// Where the application settings are stored.
    /// </summary>
    public enum DatastoreMethod
    {
        File
    }

    public static class AppSettings
    {
        public static DatastoreMethod Datastore { get; set; }
    }
}
