/*
 * Wraps Newtonsoft.Json so callers turn objects into JSON text and read it back as the runtime
 * type they pass in.
 */
using System;
using Newtonsoft.Json;

namespace BackendLibrary.Serialization
{
    public static class Serializer
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static object Deserialize(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type);
        }
    }
}
