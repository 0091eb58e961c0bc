/*
 * One episode of a series; Categories.Init groups episodes by matching season to a category's id.
 */
using System;

[Serializable]
public class Episode
{
    public string id;
    public int episode_num;
    public string title;
    public string container_extension;
    public string custom_sid;
    public string added;
    public int season;
    public string direct_source;
}
