/*
 * Flattens a JSON text into a map from property name to value string, then offers typed getters
 * that return a default instead of throwing when an entry is missing or badly formed. The
 * constructor does all the parsing once. Each getter checks the key with hasKey and converts the
 * stored string again on every call.
 */
using System.Collections.Generic;
using LitJson;



public class JsonData2
{
	private Dictionary<string,string>		m_JsonKeyValue = new Dictionary<string, string>();
	
	public JsonData2( string JsonString )
	{
		JsonReader pJsonReader = new JsonReader( JsonString );
		
		while( pJsonReader.Read() )
		{
			// Only property names are acted on, and the very next token supplies the value; when a
			// later property repeats a name, its value overwrites the earlier one.
			if( pJsonReader.Token.ToString() == "PropertyName" )
			{
				string Key = pJsonReader.Value.ToString();
				
				pJsonReader.Read();
				
				string Value = pJsonReader.Value != null ? pJsonReader.Value.ToString() : string.Empty;
				
				m_JsonKeyValue[Key] = Value;
				
			}

		}
		
		return;
	}
	

	public bool hasKey(string FieldName)
	{
		return m_JsonKeyValue.ContainsKey( FieldName );
	}
	public int Count
	{
		get
		{
			return m_JsonKeyValue.Count;
		}
	}
	
	public int GetInt(string FieldName)
	{
		if( hasKey(FieldName) == false )
			return 0;
		
		int Ret;
		string Value = m_JsonKeyValue[FieldName];
		// TryParse leaves Ret at 0 on failure, so "abc" and a missing key both give 0.
		int.TryParse(Value, out Ret );
		return Ret;
	}

	public float GetFloat(string FieldName)
	{
		if( hasKey(FieldName) == false )
			return 0;
		
		float Ret;
		string Value = m_JsonKeyValue[FieldName];
		float.TryParse(Value, out Ret );
		return Ret;
	}

	public bool GetBool(string FieldName)
	{
		if( hasKey(FieldName) == false )
			return false;
		
		bool Ret;
		string Value = m_JsonKeyValue[FieldName];
		// Accepts "true" or "false" first, then falls back to a number: "1" or "5" gives true,
		// while "0" or "abc" gives false.
		if( bool.TryParse(Value, out Ret ) )
			return Ret;
		
		int num = 0;
		int.TryParse(Value, out num );
		return num != 0 ? true : false ;
	}
	
	public string GetString(string FieldName)
	{
		if( hasKey(FieldName) == false )
			return string.Empty;
		
		return m_JsonKeyValue[FieldName];
	}
	
	
	

}
