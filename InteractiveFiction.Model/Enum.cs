/*
 * Enum types for emotions, issue kinds, perceptions and traits. Emotion, Perception and Trait
 * start at None = 0, so an unset field of those types reads as None, while IssueType defaults to
 * Taxes.
 */
namespace InteractiveFiction.Model
{
    public enum Emotion
    {
        None = 0,
        Anger,
        Fear,
        Joy,
        Sadness,
        Health,
        Pain,
    }

    public enum IssueType
    {
        Taxes,
        War,
        Plague
    }

    public enum Perception
    {
        None = 0,
        Friend,
        Enemy,
        Good,
        Evil,
        Powerful,
        Weak
    }

    public enum Trait
    {
        None = 0,
        Virtue,
        Selfishness,
        Powerful,
        Weak
    }
}
