namespace InteractiveFiction.Model
{
    /// <summary>
    /// Enumerates all available verbs
    /// </summary>
    public enum Verb
    {
        /// <summary>
        /// Enters a location.
        /// </summary>
        Enter,

        /// <summary>
        /// Exits the current location to the specified location.
        /// </summary>
        Exit,

        /// <summary>
        /// Asks about a person.
        /// </summary>
        AskAboutPerson,

        /// <summary>
        /// Asks about an event.
        /// </summary>
        AskAboutEvent,

        /// <summary>
        /// Asks about recent events.
        /// </summary>
        AskAboutRecentEvents,
        
        /// <summary>
        /// Shows neutrality with a person.
        /// </summary>
        ExpressNeutralityWithPerson,

        /// <summary>
        /// Expresses belief in the virtue of a person.
        /// </summary>
        ExpressVirtueOfPerson,

        /// <summary>
        /// Expresses belief in the evil of a person.
        /// </summary>
        ExpressEvilOfPerson,

        /// <summary>
        /// Expresses belief in the power of a person.
        /// </summary>
        ExpressPowerOfPerson,

        /// <summary>
        /// Expresses belief in the weakness of a person.
        /// </summary>
        ExpressWeaknessOfPerson,

        /// <summary>
        /// Expresses enmity with a person.
        /// </summary>
        ExpressEnmityWithPerson,

        /// <summary>
        /// Expresses friendship with a person.
        /// </summary>
        ExpressFriendshipWithPerson,

        /// <summary>
        /// Express belief in a fact.
        /// </summary>
        ExpressFactAboutPerson,

        /// <summary>
        /// Narrates an event.
        /// </summary>
        NarrateEvent,

        /// <summary>
        /// Express anger about an event.
        /// </summary>
        ExpressAngerWithEvent,

        /// <summary>
        /// Express fear about an event.
        /// </summary>
        ExpressFearWithEvent,

        /// <summary>
        /// Express joy about an event.
        /// </summary>
        ExpressJoyWithEvent,

        /// <summary>
        /// Express sadness about an event.
        /// </summary>
        ExpressSadnessWithEvent,

        /// <summary>
        /// Express neutrality on an event.
        /// </summary>
        ExpressNeutralityWithEvent,

        /// <summary>
        /// Insults a person.
        /// </summary>
        Insult,

        /// <summary>
        /// Compliments a person.
        /// </summary>
        Compliment,

        /// <summary>
        /// Threaten a person.
        /// </summary>
        Threaten,

        /// <summary>
        /// Bribe a person.
        /// </summary>
        Bribe,
        
        /// <summary>
        /// Attack a person.
        /// </summary>
        Attack,

        /// <summary>
        /// Ignore a person.
        /// </summary>
        Ignore,

        /// <summary>
        /// Laugh at a person
        /// </summary>
        LaughAt,

        /// <summary>
        /// Curtsy at a person
        /// </summary>
        Curtsy,

        /// <summary>
        /// Bow at a person
        /// </summary>
        Bow,

        /// <summary>
        /// Welcome a person.
        /// </summary>
        Welcome,

        /// <summary>
        /// Advise a person to move along.
        /// </summary>
        MoveAlong,

        /// <summary>
        /// Thank a person.
        /// </summary>
        Thanks,

        /// <summary>
        /// Serve a person.
        /// </summary>
        Serve,

        /// <summary>
        /// Lament a person.
        /// </summary>
        Lament,

        /// <summary>
        /// Rejoice a person.
        /// </summary>
        Rejoice,

        /// <summary>
        /// Fume at a person.
        /// </summary>
        Fume,

        /// <summary>
        /// Quail at a person.
        /// </summary>
        Quail,

        /// <summary>
        /// Eat a person.
        /// </summary>
        Eat,

        /// <summary>
        /// Die.
        /// </summary>
        Die,

        /// <summary>
        /// Wait.
        /// </summary>
        Wait,

        /// <summary>
        /// Proposes an issue to the community.
        /// </summary>
        ProposeIssue,

        /// <summary>
        /// Replies with a a glad response.
        /// </summary>
        GoodResponse,

        /// <summary>
        /// Replies with a an evil response.
        /// </summary>
        EvilResponse,

        /// <summary>
        /// Replies with no response.
        /// </summary>
        NoResponse,

        /// <summary>
        /// Accuses a person of murder.
        /// </summary>
        AccuseOfMurder,

        /// <summary>
        /// Agree with a person.
        /// </summary>
        AgreeWith,

        /// <summary>
        /// Argue against a person.
        /// </summary>
        ArgueAgainst,

        /// <summary>
        /// Convict a person.
        /// </summary>
        Convict,

        /// <summary>
        /// Aquit a person
        /// </summary>
        Aquit,
    }
}
