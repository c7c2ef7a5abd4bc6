using UnityEngine;
using System.Collections.Generic;

public class StoryMessage
{
    public string m_text;
    /// <summary>Index into GameStory's colours.</summary>
    public int m_color;
}

public class StoryConversation
{
    public int m_id;
    public List<StoryMessage> m_messages = new List<StoryMessage>();
}

/// <summary>
/// The story, read from Resources/story.txt: a line a message, holding its conversation id, its
/// colour index and its text, separated by tabs, in order.
/// </summary>
public class StoryLine
{
    public List<StoryConversation> m_conversations = new List<StoryConversation>();

    public static StoryLine Load()
    {
        StoryLine story = new StoryLine();
        TextAsset file = Helpers.GetResource<TextAsset>("story");
        foreach (string line in file.text.Replace("\r", "").Split('\n'))
        {
            string[] cells = line.Split('\t');
            if (cells.Length < 3)
            {
                continue;
            }
            int id = int.Parse(cells[0]);
            StoryConversation conversation = story.m_conversations.Find(c => c.m_id == id);
            if (conversation == null)
            {
                conversation = new StoryConversation { m_id = id };
                story.m_conversations.Add(conversation);
            }
            conversation.m_messages.Add(new StoryMessage { m_color = int.Parse(cells[1]), m_text = cells[2] });
        }
        return story;
    }
}
