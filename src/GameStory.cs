/*
 * Loads the story line in Start and serves its messages by conversation id and message index,
 * returning null when either is not found; it also hands out the story skin and foreground colors
 * chosen by index.
 */
using UnityEngine;

public class GameStory : GameComponent
{
    StoryLine m_storyLine;

    public Color[] m_colors;

    public GUISkin m_storySkin;

    void Start()
    {
        m_storyLine = StoryLine.Load();
    }

    public StoryMessage GetStoryMessage(int _conversation, int _idx)
    {
        Debug.Log("search Story Message " + _conversation + " " + _idx);
        foreach (StoryConversation sc in m_storyLine.m_conversations)
        {
            if (sc.m_id == _conversation)
            {
                if (sc.m_messages.Count > _idx)
                {
                    return sc.m_messages[_idx];
                }
            }
        }
        return null;
    }

    public Color GetForegroundColor(int _color)
    {
        // The index wraps around the palette, so with five colors index 7 gives color 2.
        return m_colors[_color % m_colors.Length];
    }

    public GUISkin GetSkin()
    {
        return m_storySkin;
    }
}
