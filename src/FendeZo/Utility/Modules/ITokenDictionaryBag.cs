/*
 * Key-value bag contract: Get takes a typed default value, and Set accepts any object.
 */
namespace FendeZo.Utility.Modules
{
	public interface ITokenDictionaryBag
	{
		T Get<T>(string key, T defval);
		
		void Set(string key, object value);
	}
}
