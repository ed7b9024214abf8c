internal class KeySchedule {
    public byte[] KeyBytes;
    public byte[] IvBytes;

    /// <summary>
    /// Fields have no initializers, so this check always passes here and defaults are always
    /// loaded; any missing or empty value replaces both.
    /// </summary>
    public KeySchedule() {
        if (KeyBytes == null || KeyBytes.Length == 0 || IvBytes == null || IvBytes.Length == 0) {
            LoadDefaults();
        }
    }

    private void LoadDefaults() {
        KeyBytes = CreateKeyPlaceholder();
        IvBytes = CreateIvPlaceholder();
    }

    /// <summary>
    /// Returns 32 bytes for the key and 16 for the vector.
    /// </summary>
    private static byte[] CreateKeyPlaceholder() {
        // Placeholder: supply the application's key bytes here.
        return new byte[32];
    }

    private static byte[] CreateIvPlaceholder() {
        // Placeholder: supply the application's initialization vector here.
        return new byte[16];
    }
}
