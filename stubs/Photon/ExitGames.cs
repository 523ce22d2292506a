// Stand-in for Photon's ExitGames.Client.Photon types (Hashtable, OperationResponse) and PUN's WebRpcResponse and extension methods (Photon stand-in, see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    // Photon's Hashtable: a dictionary whose indexer gives null for a missing key.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                return TryGetValue(key, out value) ? value : null;
            }
            set
            {
                base[key] = value;
            }
        }

        public override string ToString()
        {
            return Extensions.ToStringFull(this);
        }
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

        /// <summary>
        /// Unlike Photon's OperationResponse, whose indexer can also set a parameter, this indexer
        /// only reads, so code that fills a response must write to Parameters directly.
        /// </summary>
        public object this[byte parameterCode]
        {
            get
            {
                object value;
                return Parameters.TryGetValue(parameterCode, out value) ? value : null;
            }
        }

        public string ToStringFull()
        {
            return "OperationResponse " + OperationCode + ": ReturnCode: " + ReturnCode + " (" + DebugMessage + "). Parameters: " + Extensions.ToStringFull(Parameters);
        }

        public override string ToString()
        {
            return "OperationResponse " + OperationCode + ": ReturnCode: " + ReturnCode + ".";
        }
    }
}

// The result of a WebRpc, read out of the operation response's parameters.
public class WebRpcResponse
{
    // Parameter codes of a WebRpc operation response.
    internal const byte UriPathCode = 209;
    internal const byte ParametersCode = 208;
    internal const byte ReturnCodeCode = 207;
    internal const byte MessageCode = 206;

    public string Name { get; private set; }
    public int ReturnCode { get; private set; }
    public string DebugMessage { get; private set; }
    public Dictionary<string, object> Parameters { get; private set; }

    public WebRpcResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Name = response[UriPathCode] as string;
        object code = response[ReturnCodeCode];
        ReturnCode = code != null ? Convert.ToInt32(code) : -1;
        Parameters = response[ParametersCode] as Dictionary<string, object>;
        DebugMessage = response[MessageCode] as string;
    }
}

public static class Extensions
{
    // "{(Type)key=(Type)value, ...}", nested dictionaries and arrays written out too.
    public static string ToStringFull(this IDictionary origin)
    {
        if (origin == null)
        {
            return "null";
        }
        StringBuilder sb = new StringBuilder("{");
        bool first = true;
        foreach (DictionaryEntry entry in origin)
        {
            if (!first)
            {
                sb.Append(", ");
            }
            first = false;
            sb.Append(ValueString(entry.Key)).Append('=').Append(ValueString(entry.Value));
        }
        return sb.Append('}').ToString();
    }

    private static string ValueString(object value)
    {
        if (value == null)
        {
            return "null";
        }
        if (value is IDictionary)
        {
            return ToStringFull((IDictionary)value);
        }
        if (value is IEnumerable && !(value is string))
        {
            List<string> items = new List<string>();
            foreach (object item in (IEnumerable)value)
            {
                items.Add(ValueString(item));
            }
            return "(" + value.GetType().Name + ")[" + string.Join(", ", items) + "]";
        }
        return "(" + value.GetType().Name + ")" + value;
    }
}

public static class GameObjectExtensions
{
    public static bool GetActive(this GameObject target)
    {
        return target.activeInHierarchy;
    }
}
