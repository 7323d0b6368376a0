/// <summary>
/// Pairs a ChallangeKey with a ChallangeSceneIndex so that two separately built instances holding
/// the same pair are equal and hash alike, which lets them serve as dictionary or set keys. Equals
/// compares both fields with ==, the hash XORs their hashes, and the fields cannot change after
/// construction. Identifier is a static shorthand for the constructor.
/// </summary>
public class ChallangePlayerPrefIdentifier
{

	private ChallangeKey _key;

	private ChallangeSceneIndex _sceneIndex;

	public ChallangePlayerPrefIdentifier(ChallangeKey key, ChallangeSceneIndex sceneIndex)
	{
		this._key = key;
		this._sceneIndex = sceneIndex;
	}

	public ChallangeKey GetKey()
	{
		return this._key;
	}

	public ChallangeSceneIndex GetSceneIndex()
	{
		return this._sceneIndex;
	}

	public override bool Equals(object other)
	{
		if (!(other is ChallangePlayerPrefIdentifier))
		{
			return false;
		}
		return this._key == (other as ChallangePlayerPrefIdentifier).GetKey() && this._sceneIndex == (other as ChallangePlayerPrefIdentifier).GetSceneIndex();
	}

	public override int GetHashCode()
	{
		return this._key.GetHashCode() ^ this._sceneIndex.GetHashCode();
	}

	public static ChallangePlayerPrefIdentifier Identifier(ChallangeKey key, ChallangeSceneIndex sceneIndex)
	{
		return new ChallangePlayerPrefIdentifier(key, sceneIndex);
	}
}
