/*
 * Abstracts string serialization with one serializer and two deserializers, one generic and one
 * taking a runtime Type.
 */
using System;

public interface IConverter
{
    string serializeObject(object data);
    T deserializeObject<T>(string value);
    object deserializeObject(string value, System.Type type);
}
