using LitJson;

namespace GameFramework
{
	/// <summary>
	/// IConverter over LitJson: public fields and properties to and from JSON text.
	/// </summary>
	public class VeldavelJsonCovertor : IConverter
	{
		public string serializeObject(object data)
		{
			return JsonMapper.ToJson(data);
		}

		public T deserializeObject<T>(string value)
		{
			return JsonMapper.ToObject<T>(value);
		}

		public object deserializeObject(string value, System.Type type)
		{
			return JsonMapper.ToObject(value, type);
		}
	}
}
