/// <summary>
/// Contract for text that can switch to a new key, optionally in upper or lower case, and take
/// parameter values.
/// </summary>
public interface ILocalizedText {
	void UpdateKey(string newKey);
    void UpdateKey(string newKey, bool isUpperCase = false, bool isLowerCase = false);
	void UpdateValues(params object[] parameters);
}
