using System;

// The reply of get_vod_info: only the fields the movie-info panel shows
[Serializable]
public class Movie_INFO
{
    public MovieInfo info;
    public MovieData movie_data;

    [Serializable]
    public class MovieInfo
    {
        public string plot;
    }

    [Serializable]
    public class MovieData
    {
        public string name;
    }
}
