/*
 * Reads and writes two JSON files through LitJson, each holding one dictionary with string keys.
 * Every Get reads its whole file afresh and every Save rewrites it whole, so a change is kept only
 * by passing the full dictionary back.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

// Saves the accounts and their channels under persistentDataPath, keyed by username
public static class DataHandler
{
    public static Dictionary<string, USERDATA> GetUsersdata()
    {
        return Load<USERDATA>("Usersdata.json");
    }

    public static void SaveUsersdata(Dictionary<string, USERDATA> usersdata)
    {
        Save("Usersdata.json", usersdata);
    }

    public static Dictionary<string, ServerAPIDATA> GetChannelInfo()
    {
        return Load<ServerAPIDATA>("ChannelInfo.json");
    }

    public static void SaveUsers_ChannelInfo(Dictionary<string, ServerAPIDATA> channelInfo)
    {
        Save("ChannelInfo.json", channelInfo);
    }

    static Dictionary<string, T> Load<T>(string fileName)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        // A file that does not exist yet gives an empty dictionary rather than null.
        return File.Exists(path) ? JsonMapper.ToObject<Dictionary<string, T>>(File.ReadAllText(path)) : new Dictionary<string, T>();
    }

    static void Save(string fileName, object data)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), JsonMapper.ToJson(data));
    }
}
