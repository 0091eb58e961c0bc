using System;
using System.Collections.Generic;

[Serializable]
public class Categories
{
    public string category_id;
    public string category_name;
    public int parent_id;

    // The items of this category, kept by Init
    public List<AvailableChannel> channels = new List<AvailableChannel>();
    public List<AvailableChannel_Stream> series = new List<AvailableChannel_Stream>();
    public List<Episode> episodes = new List<Episode>();

    public Categories()
    {
    }

    public Categories(string category_id, string category_name, int parent_id)
    {
        this.category_id = category_id;
        this.category_name = category_name;
        this.parent_id = parent_id;
    }

    /**
     * Keeps the channels of this category: FAVOURITES keeps the ones marked isFav
     */
    public void Init(List<AvailableChannel> allChannels)
    {
        channels = allChannels.FindAll(channel => category_id == "FAV" ? channel.isFav : channel.category_id == category_id);
    }

    public void Init(List<AvailableChannel_Stream> allSeries)
    {
        series = allSeries.FindAll(stream => stream.category_id == category_id);
    }

    /**
     * Keeps the episodes of this season
     */
    public void Init(List<Episode> allEpisodes)
    {
        episodes = allEpisodes.FindAll(episode => episode.season.ToString() == category_id);
    }
}
