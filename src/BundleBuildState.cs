/// <summary>
/// One row of the asset bundle list (JSON); the field names match the file.
/// </summary>
public class BundleBuildState
{
	public string bundleName;
	public int version;
	public uint crc;
}
