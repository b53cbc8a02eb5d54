/*
 * Models characters and runs a round-based scene. Personality holds a character's fixed biases,
 * its changing emotions and health, and its regard for other characters, and ApplyReaction routes
 * each change through a bias-and-clamp step. Scene.Update takes the input event, adds scripted
 * events for the scene type, lets each non-player character on stage act, and then settles any
 * murder accusation in progress. Every action goes through CompleteAction, which applies its
 * effects in CarryOut, lets non-player characters react, and then logs it in Events. Scene state
 * shared across calls includes the world's on-stage list, each character's Stimuli queue,
 * DoorsLocked and rounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace InteractiveFiction.Model
{
    public class Personality
    {
        // Trait properties and their clamp limits (-1 to 1)

        public double VirtueSelfishness { get; private set; }

        public double PowerWeakness { get; private set; }

        /// <summary>
        /// Starts at 0 unless StartEmotional sets it; ModifyAngerFear biases changes by
        /// AggressiveFearful, and Relax scales it toward 0.
        /// </summary>
        public double AngerFear { get; private set; }

        public double JoySadness { get; private set; }

        /// <summary>
        /// Starts at 1 in the constructor and is changed by ModifyHealth, Injure and Relax; Dead
        /// becomes true once it reaches -0.9 or below.
        /// </summary>
        public double HealthyDead { get; private set; }

        // Tropism properties and their clamp limits (0 to 1)

        public double AggressiveFearful { get; private set; }

        public double OptimismPessimism { get; private set; }

        /// <summary>
        /// Used as the bias added to every health change; the constructor replaces any value of 0
        /// or below with 1.
        /// </summary>
        public double FitFeeble { get; private set; }

        public double AccordVirtue { get; private set; }

        public double AccordPower { get; private set; }

        /// <summary>
        /// No constructor argument sets this, so it keeps the default 0 and ModifyFriendship
        /// applies no bias unless it is set elsewhere.
        /// </summary>
        public double AccordFriendship { get; private set; }

        // Regard towards NPCs. Currently can exceed bounds.

        public Dictionary<Character, double> PerVirtue { get; private set; }

        /// <summary>
        /// Entries are keyed by the other character; ModifyPerPower and Regard use the indexer, so
        /// an entry must exist for a character before either is called.
        /// </summary>
        public Dictionary<Character, double> PerPower { get; private set; }

        /// <summary>
        /// Weighted double in Regard, so friendship matters twice as much as perceived virtue or
        /// power.
        /// </summary>
        public Dictionary<Character, double> Friendship { get; private set; }

        // Gender

        public bool Gender { get; private set; }

        // Mortality status

        public bool Dead { get { return HealthyDead <= -0.9; } }

        // Constructor for inherited characters

        public Personality(double virtue, double power, double aggressive, double optimism, double fit, bool gender,
                           double acVirtue, double acPower)
        {
            VirtueSelfishness = virtue;
            PowerWeakness = power;
            Gender = gender;
            AggressiveFearful = aggressive;
            OptimismPessimism = optimism;
            FitFeeble = fit;
            AccordVirtue = acVirtue;
            AccordPower = acPower;
            // All three regard dictionaries start empty, so entries for other characters must be
            // added before ApplyReaction or Regard names them, or the lookup throws
            // KeyNotFoundException.
            PerVirtue = new Dictionary<Character, double>();
            PerPower = new Dictionary<Character, double>();
            Friendship = new Dictionary<Character, double>();
            // Full health at creation; emotions keep their default 0 until StartEmotional or a
            // reaction changes them.
            HealthyDead = 1;

            // A non-positive fitness bias is replaced with 1; for example, a random fit of -0.4
            // becomes 1, which pushes health changes toward the positive side.
            if (FitFeeble <= 0)
            {
                FitFeeble = 1;
            }
        }

        // Applies all of the changes of an event reaction to these values.

        public void ApplyReaction(EventReaction reaction)
        {
            // Emotions first

            ModifyAngerFear(reaction.AngerFearChange);
            // Emotions and health are adjusted before the per-character regard values, each
            // through its own biased, clamped modifier.
            ModifyJoySadness(reaction.JoySadnessChange);
            ModifyHealth(reaction.HealthChange);


            // Then social stuff

            foreach (KeyValuePair<Character, double> changePower in reaction.PerPowerChange)
            {
                // Each key in the reaction's dictionaries must already exist in the matching
                // dictionary here, because the modifiers add to it with the indexer.
                ModifyPerPower(changePower.Value, changePower.Key);
            }

            foreach (KeyValuePair<Character, double> changeVirtue in reaction.PerVirtueChange)
            {
                ModifyPerVirtue(changeVirtue.Value, changeVirtue.Key);
            }
            foreach (KeyValuePair<Character, double> changeFriendship in reaction.FriendshipChange)
            {
                ModifyFriendship(changeFriendship.Value, changeFriendship.Key);
            }
        }

        // Retrieves the NPC's developed regard towards the passed character
        
        public double Regard(Character character)
        {
            // Sums virtue and power regard with double-weighted friendship; for example, PerVirtue
            // 0.2, PerPower -0.1 and Friendship 0.3 give 0.2 - 0.1 + 0.6 = 0.7.
            return PerVirtue[character] + PerPower[character] + (Friendship[character] * 2);
        }

        // Returns the character's "overall happiness". -1 is as unhappy 
        // as you can be, 1 is as happy as you can be.

        public double GeneralEmotion
        {
            // Any anger or fear, whatever its sign, lowers the result; for example, JoySadness 0.4
            // with AngerFear -0.3 gives 0.4 - 0.3 = 0.1.
            get { return JoySadness - Math.Abs(AngerFear); }
        }

        // Determines the greater of two trait magnitudes (virtue vs
        // selfishness or power vs weakness), and returns it with its proper
        // keyword.

        public Trait DominantTrait()
        {
            // Checks run in order, so equal magnitudes go to the virtue side when
            // VirtueSelfishness is nonzero; for example, V = -0.3 and P = 0.5 fail both virtue
            // checks and return Powerful, and None comes only when both values are 0.
            if  (VirtueSelfishness > 0
                 && Math.Abs(VirtueSelfishness) >= Math.Abs(PowerWeakness))
                {
                    return Trait.Virtue;
                }
            else if (VirtueSelfishness < 0
                     && Math.Abs(VirtueSelfishness) >= Math.Abs(PowerWeakness))
                {
                    return Trait.Selfishness;
                }
            else if (PowerWeakness > 0
                     && Math.Abs(PowerWeakness) >= Math.Abs(VirtueSelfishness))
                {
                    return Trait.Powerful;
                }
            else if (PowerWeakness < 0
                     && Math.Abs(PowerWeakness) >= Math.Abs(VirtueSelfishness))
                {
                    return Trait.Weak;
                }
            else
            {
                return Trait.None;
            }
        }

        // Clamps values

        public double Clamp(double value, double min, double max)
        {
            // Rejects an inverted range before comparing; otherwise returns the bound the value
            // passes, or the value itself when it lies inside the range.
            if (min > max)
            {
                throw new Exception("Minimum clamp value is greater than maximum.");
            }



            if (value < min)
            {
                return min;
            }
            else if (value > max)
            {
                return max;
            }
            else
            {
                return value;
            }

        }

        // Relaxes an NPC's emotions back to neutrality.

        public void Relax(double relaxationConstant)
        {
            // With a constant between 0 and 1 this pulls emotions toward neutral; for example, 0.5
            // turns AngerFear 0.8 into 0.4 and JoySadness -0.6 into -0.3.
            AngerFear = AngerFear * relaxationConstant;
            JoySadness = JoySadness * relaxationConstant;
            HealthyDead = HealthyDead * (1 - relaxationConstant + 1);
        }

        // Modifiers for attributes.

        private void ModifyAngerFear(double increment)
        {
            // Adds the bias only to nonzero changes and keeps the sign of the change; for example,
            // +0.3 with bias 0.5 becomes 0.8, while -0.3 with bias 0.5 gives 0.2 and is clamped to
            // 0, so a strong bias can cancel a change completely. A zero increment adds nothing.
            if (increment > 0)
            {
                increment = Clamp(increment + AggressiveFearful, 0, 1);
            }

            else if (increment < 0)
            {
                increment = Clamp(increment + AggressiveFearful, -1, 0);
            }

            AngerFear += increment;
        }

        private void ModifyJoySadness(double increment)
        {
            if (increment > 0)
            {
                // Unlike the other modifiers, the clamp here has a magnitude floor of 0.1; for
                // example, +0.2 with OptimismPessimism -0.6 gives -0.4, which is raised to 0.1, so
                // any nonzero change still moves the value at least 0.1 in its own direction.
                increment = Clamp(increment + OptimismPessimism, 0.1, 2);
            }

            else if (increment < 0)
            {
                increment = Clamp(increment + OptimismPessimism, -2, -0.1);
            }

            JoySadness += increment;
        }

        private void ModifyHealth(double increment)
        {
            if (increment > 0)
            {
                // Fitness works the same way as optimism; for example, a -0.5 change with
                // FitFeeble 0.8 gives 0.3, which is clamped to -0.1, so a fit character loses only
                // 0.1 health here.
                increment = Clamp(increment + FitFeeble, 0.1, 1);
            }

            else if (increment < 0)
            {
                increment = Clamp(increment + FitFeeble, -1, -0.1);
            }

            HealthyDead += increment;
        }

        private void ModifyFriendship(double increment, Character character)
        {
            if (increment > 0)
            {
                // Positive changes are capped at 1 per call and negative ones at -1, after adding
                // AccordFriendship.
                increment = Clamp(increment + AccordFriendship, 0, 1);
            }

            else if (increment < 0)
            {
                increment = Clamp(increment + AccordFriendship, -1, 0);
            }

            // The indexer's += reads the current value first, so the character must already have
            // an entry.
            Friendship[character] += increment;
        }

        private void ModifyPerVirtue(double increment, Character character)
        {
            if (increment > 0)
            {
                // A positive AccordVirtue makes praise count more and blame count less; for
                // example, -0.2 with bias 0.5 gives 0.3, which is clamped to 0.
                increment = Clamp(increment + AccordVirtue, 0, 1);
            }

            else if (increment < 0)
            {
                increment = Clamp(increment + AccordVirtue, -1, 0);
            }

            PerVirtue[character] += increment;
        }

        private void ModifyPerPower(double increment, Character character)
        {
            if (increment > 0)
            {
                // With AccordPower 1.0, any positive change becomes 1 and any negative change
                // above -2 clamps to 0.
                increment = Clamp(increment + AccordPower, 0, 1);
            }

            else if (increment < 0)
            {
                increment = Clamp(increment + AccordPower, -1, 0);
            }

            PerPower[character] += increment;
        }

        // Wounds the character.

        public void Injure(double damage)
        {
            // Subtracts directly, with no bias or clamp, so one large hit can take health below
            // -0.9 and make Dead true at once.
            HealthyDead -= damage;
        }

        // Change the initial anger and happiness levels.

        public void StartEmotional(double anger, double happiness)
        {
            // Overwrites both emotions directly and skips the bias and clamp that ApplyReaction
            // uses.
            AngerFear = anger;
            JoySadness = happiness;
        }


        /*+
         * Character creation methods
         */

        // Random character gen method

        public static Personality GenerateRandom(Random random)
        {
            // Next(-999, 1000) yields -999 to 999, so each trait falls between -0.999 and 0.999;
            // Next(0, 2) == 0 sets the gender flag true about half the time. A negative fit here
            // is then replaced by 1 in the constructor.
            return new Personality((random.Next(-999, 1000) / 1000.0), (random.Next(-999, 1000) / 1000.0), (random.Next(-999, 1000) / 1000.0),
                    (random.Next(-999, 1000) / 1000.0), (random.Next(-999, 1000) / 1000.0), random.Next(0, 2) == 0, 
                    random.Next(-999, 1000) / 1000.0, random.Next(-999, 1000) / 1000.0);
        }

        // Predefined data generators

        public static Personality Jaffar(Random random)
        {
            // The random argument is ignored; this always returns the same fixed values, and fit
            // 0.2 is kept because it is positive.
            return new Personality((-1), (+1), 0.7, 0.0, 0.2, true, -0.5, -0.5);
        }

        public static Personality Servent(Random random)
        {
            // The random argument is ignored; with AccordPower 1.0, a -0.5 change to PerPower
            // gives 0.5 and is clamped to 0, so this character's power regard never falls through
            // ApplyReaction.
            return new Personality(0.0, -1.0, -1.0, 0.5, 0.8, true, +0.5, +1.0);
        }

    }

    /*
     * Scene Class
     * 
     * Host for the gameworld object.
     * 
     * The class is also responsible for PC/all other character input, and updating
     * the gameworld object accordingly.
     * 
     */

    public class Scene
    
    {
        #region attributes
        /// <summary>
        /// The world object this scene reads its characters, player and on-stage list from, and
        /// that FinishGame is called on when a conviction ends the game.
        /// </summary>
        public World _world { get; private set; }

        // General properties

        public string Name { get; set; }

        /// <summary>
        /// Read from _world on every access, so entries and exits made through the world show up
        /// here immediately.
        /// </summary>
        public List<Character> CharactersOnStage
        {
            get { return _world.OnStageCharacters; }
        }

        /// <summary>
        /// Every character who has entered during this scene, each listed once; Exit does not
        /// remove anyone from it.
        /// </summary>
        public List<Character> CharactersInvolved { get; private set; }

        /// <summary>
        /// Log of completed actions in the order CompleteAction finished them, including scripted
        /// and NPC events.
        /// </summary>
        public List<StoryEvent> Events { get; private set; }

        public SceneType Type { get; private set; }

        /// <summary>
        /// Set by an accusation and cleared only when the accusation is settled in Update; while
        /// true, CarryOut throws on any Enter or Exit.
        /// </summary>
        public bool DoorsLocked { get; private set; }

        public Issue IssueRaised { get; private set; }

        /// <summary>
        /// Counts completed Update rounds, including the extra rounds an accusation triggers;
        /// SecondSceneEvents schedules entries and exits from it.
        /// </summary>
        public int rounds { get; private set; }

        /// <summary>
        /// Created once per scene with a default seed; used only to pick target characters.
        /// </summary>
        public Random rand { get; private set; }
        #endregion

        //Constructor

        public Scene(World world, SceneType type, string name)
        {
            _world = world;
            Type = type;
            CharactersInvolved = new List<Character>();
            Events = new List<StoryEvent>();
            Name = name;
            // Starting at 0 makes the round-0 and round-1 calls to SecondSceneEvents the ones that
            // bring characters on stage.
            rounds = 0;
            rand = new Random();
        }

        //Evaluate player input and return the scene status.

        public List<StoryEvent> Update(StoryEvent inputEvent)
        {

            List<StoryEvent> resultList = new List<StoryEvent>();

            // A Wait input is neither carried out nor reacted to, but it is still returned as the
            // first result.
            if (inputEvent._verb != Verb.Wait)
            {
                CompleteAction(inputEvent);
            }

            resultList.Add(inputEvent);

            // Removes the oldest stimulus from the acting character's queue, treating it as
            // answered by this input.
            if (inputEvent._subject.Stimuli.Count > 0)
            {
                inputEvent._subject.Stimuli.RemoveAt(0);
            }

            // Get any potential hardcoded events for this scene.

            List<StoryEvent> hardCoded = HardCodedEvents();

            // The scripted events have already been completed inside FirstSceneEvents or
            // SecondSceneEvents, so they are only added to the results here.
            foreach (StoryEvent hardCodedEvent in hardCoded)
            {
                resultList.Add(hardCodedEvent);
            }

            // Have each non-Player character who is in the scene do something.

            foreach (Character present in CharactersOnStage)
            {
                // The player acts only through the input event, so they are skipped in the NPC
                // turns.
                if (present.Player)
                {
                    continue;
                }

                // The events each NPC returns are completed one by one, so a later NPC's turn sees
                // the effects of earlier ones.
                List<StoryEvent> npcEvents = present.Update(this, true);

                foreach (StoryEvent npcEvent in npcEvents)
                {
                    CompleteAction(npcEvent);
                    resultList.Add(npcEvent);
                }
            }

            // Incremented after the scripted and NPC actions, so scripted events for a round see
            // the count from before it.
            rounds += 1;

            // Evaluate any ongoing issues the scene has.

            foreach (Character character in CharactersOnStage)
            {
                // A positive count marks a character under accusation; each accusation, agreement
                // or argument against it adds one.
                if (character.TimesAgreedOrDefended > 0)
                {
                    // Settlement waits until every other on-stage character has responded; for
                    // example, with 4 on stage the accused needs 3, so a count of 2 runs one more
                    // round with the player waiting, appends its results and stops checking.
                    if (character.TimesAgreedOrDefended < CharactersOnStage.Count - 1)
                    {
                        // If there are arguing with the accuser, the scene continues.

                        resultList.AddRange(Update(new StoryEvent(_world.Player, Verb.Wait, 0)));
                        break;
                    }
                    else
                    {
                        // If everyone finishes arguing, the scene ends with a conviction

                        DoorsLocked = false;

                        // ConvictedIndex goes up by one for the accusation and each agreement and
                        // down by one for each argument against; for example, accuse +1, agree +1,
                        // argue -1 leaves 1, which convicts.
                        if (character.ConvictedIndex > 0 && character.Killer)
                        {
                            // If they are the killer and the killer is convicted, the game ends.
                            StoryEvent fume = new StoryEvent(character, Verb.Fume, StoryEvent.MaxIntensity);
                            StoryEvent leave = new StoryEvent(character, Verb.Exit, StoryEvent.MaxIntensity);
                            // DoorsLocked is already false at this point, so the Exit above is
                            // carried out instead of throwing.
                            StoryEvent convict = new StoryEvent(SelectRandomOtherCharacter(character), Verb.Convict, character, StoryEvent.MaxIntensity);

                            CompleteAction(fume);
                            CompleteAction(leave);
                            CompleteAction(convict);

                            resultList.Add(fume);
                            resultList.Add(leave);
                            resultList.Add(convict);
                            
                            // A true argument means the real killer was convicted.
                            _world.FinishGame(true);
                        }
                        else if (character.ConvictedIndex > 0 && !character.Killer)
                        {
                            // If they are innocent, the player looses.
                            StoryEvent lament = new StoryEvent(character, Verb.Lament, StoryEvent.MaxIntensity);
                            StoryEvent convict = new StoryEvent(SelectRandomOtherCharacter(character), Verb.Convict, character, StoryEvent.MaxIntensity);

                            CompleteAction(lament);
                            CompleteAction(convict);

                            resultList.Add(lament);
                            resultList.Add(convict);

                            // A false argument means an innocent character was convicted.
                            _world.FinishGame(false);
                        }
                        else
                        {
                            // No conviction from the arguing, so things get back to normal and the
                            // argument is over.
                            character.TimesAgreedOrDefended = 0;
                            // With an index of 0 or below the accused is cleared; the count was
                            // reset first so the next round does not settle the same accusation
                            // again.
                            List<StoryEvent> results = character.TriumphOverAccuser();

                            foreach (StoryEvent result in results)
                            {

                                CompleteAction(result);
                                resultList.Add(result);
                            }
                        }
                    }
                    
                }
            }



            // Results run in order: the input event, the scripted events, the NPC events, then any
            // extra rounds or settlement events.
            return resultList;
        }

        // Records the selected StoryEvent in the observation log, and then
        // checks to see if any character has any reactions.


        public void CompleteAction(StoryEvent action)
        {
            // First, carry out the action in terms of state changes.
            
            CarryOut(action);

            // Then, check to see if that action affects anything.

            React(action);

            // Then add the action to the log of events.

            Events.Add(action);
        }

        // Carries out the action's effects on the scene's world and the
        // characters in that world.

        private void CarryOut(StoryEvent storyEvent)
        {
            // Each verb either changes state, delivers the event to the Stimuli queue of a target,
            // or does nothing; any verb without a case falls to default and throws.
            switch (storyEvent._verb) 
            {
                // Scene movement
                case Verb.Enter:
                    // Movement is blocked while an accusation is in progress.
                    if (DoorsLocked)
                    {
                        throw new Exception(storyEvent._subject.Name + " tried to enter locked scene.");
                    }

                    Enter(storyEvent._subject);
                    break;

                case Verb.Exit:
                    if (DoorsLocked)
                    {
                        throw new Exception(storyEvent._subject.Name + " tried to exit locked scene.");
                    }

                    Exit(storyEvent._subject);
                    break;

                // Queries

                case Verb.AskAboutPerson:
                    // Questions are only queued on the asked character; any answer comes from that
                    // character's later Update.
                    storyEvent._directObject.Stimuli.Add(storyEvent);
                    break;

                case Verb.AskAboutEvent:
                    storyEvent._directObject.Stimuli.Add(storyEvent);
                    break;

                case Verb.AskAboutRecentEvents:
                    storyEvent._directObject.Stimuli.Add(storyEvent);
                    break;

                // Physical conflicts/communication

                case Verb.Attack:
                    // The target loses the intensity and then a tenth of it again; for example,
                    // intensity 5 removes 5.5 health in total.
                    storyEvent._directObject.Personality.Injure(storyEvent._intensity);
                    storyEvent._directObject.Stimuli.Add(storyEvent);
                    storyEvent._directObject.Personality.Injure(storyEvent._intensity / 10);

                    // The attacker is marked as killer once the target's health reaches 0, which
                    // is above the -0.9 point at which Personality reports Dead.
                    if (storyEvent._directObject.Personality.HealthyDead <= 0)
                    {
                        storyEvent._subject.Killer = true;
                    }

                    break;

                case Verb.Threaten:
                    storyEvent._directObject.Stimuli.Add(storyEvent);
                    break;

                case Verb.Insult:
                    storyEvent._directObject.Stimuli.Add(storyEvent);
                    break;

                // Arguments

                case Verb.AccuseOfMurder:
                    // Locks the doors, counts the accusation toward both of the accused's totals,
                    // and queues it for every living on-stage character except the accuser and the
                    // event's indirect-object character.
                    DoorsLocked = true;
                    storyEvent._directObject.TimesAgreedOrDefended += 1;
                    storyEvent._directObject.ConvictedIndex += 1;

                    foreach (Character character in CharactersOnStage)
                    {
                        if (!character.Dead && storyEvent._subject != character && character != storyEvent._indirectObjectCharacter)
                        {
                            character.Stimuli.Add(storyEvent);
                        }
                    }

                    break;


                case Verb.AgreeWith:
                    // Agreement counts only when the referenced event is an accusation; it raises
                    // both the conviction index and the response count of the accused.
                    if (storyEvent._indirectObjectEvent._verb == Verb.AccuseOfMurder)
                    {
                        storyEvent._indirectObjectEvent._directObject.ConvictedIndex += 1; 
                        storyEvent._indirectObjectEvent._directObject.TimesAgreedOrDefended += 1;
                    }
                    break;

                case Verb.ArgueAgainst:
                    if (storyEvent._indirectObjectEvent._verb == Verb.AccuseOfMurder)
                    {
                        // Arguing against lowers the conviction index but still counts as a
                        // response, so it moves the accusation toward settlement.
                        storyEvent._indirectObjectEvent._directObject.ConvictedIndex -= 1;
                        storyEvent._indirectObjectEvent._directObject.TimesAgreedOrDefended += 1;
                    }
                    break;

                // Social

                case Verb.Welcome:
                    // The Welcomed flag is what FirstSceneEvents checks when it decides whom to
                    // welcome next.
                    storyEvent._directObject.Welcomed = true;
                    storyEvent._directObject.Stimuli.Add(storyEvent);
                    break;

                case Verb.Compliment:

                    storyEvent._directObject.Stimuli.Add(storyEvent);
                    break;

                case Verb.Bribe:
                    storyEvent._directObject.Stimuli.Add(storyEvent);
                    break;

                // Neutral

                case Verb.Convict:
                    // These verbs are only logged and reacted to; they change no state here.
                    break;

                case Verb.Bow:
                    break;

                case Verb.Curtsy:
                    break;

                case Verb.Thanks:
                    break;

                case Verb.Serve:
                    break;

                case Verb.MoveAlong:
                    // Queued for every other on-stage character; the response is left to each
                    // character's own Update.
                    foreach (Character character in CharactersOnStage)
                    {
                        if (character != storyEvent._subject)
                        {
                            character.Stimuli.Add(storyEvent);
                        }
                    }

                    break;

                // Resulting conditions

                case Verb.Die:
                    // Sets the Dead flag on the character and tells everyone else on stage.
                    storyEvent._subject.Dead = true;

                    foreach (Character character in CharactersOnStage)
                    {
                        if (character != storyEvent._subject)
                        {
                            character.Stimuli.Add(storyEvent);
                        }
                    }

                    break;

                case Verb.Eat:
                    break;

                // Only for NPCs: neutrality ~ ignorance

                case Verb.ExpressEnmityWithPerson:
                    // Statements about a person are delivered to the person named, not to the
                    // listener.
                    storyEvent._indirectObjectCharacter.Stimuli.Add(storyEvent);
                    break;

                case Verb.ExpressEvilOfPerson:
                    storyEvent._indirectObjectCharacter.Stimuli.Add(storyEvent);
                    break;

                case Verb.ExpressFriendshipWithPerson:
                    storyEvent._indirectObjectCharacter.Stimuli.Add(storyEvent);
                    break;

                case Verb.ExpressJoyWithEvent:
                    break;

                case Verb.ExpressVirtueOfPerson:
                    storyEvent._indirectObjectCharacter.Stimuli.Add(storyEvent);
                    break;

                case Verb.ExpressWeaknessOfPerson:
                    storyEvent._indirectObjectCharacter.Stimuli.Add(storyEvent);
                    break;

                case Verb.ExpressFactAboutPerson:
                    break;

                case Verb.ExpressFearWithEvent:
                    break;

                case Verb.ExpressAngerWithEvent:
                    break;

                case Verb.ExpressNeutralityWithEvent:
                    break;

                case Verb.ExpressNeutralityWithPerson:
                    break;

                case Verb.ExpressPowerOfPerson:
                    break;

                case Verb.ExpressSadnessWithEvent:
                    break;

                // Neutral Responses
                

                case Verb.Fume:
                    break;

                case Verb.Ignore:
                    break;

                case Verb.Lament:
                    break;

                case Verb.LaughAt:
                    break;

                case Verb.NarrateEvent:
                    break;

                case Verb.Quail:
                    break;

                case Verb.Rejoice:
                    break;

                // Any verb not handled above ends up here and throws, so each new Verb value needs
                // its own case.
                default:
                    throw new Exception("Could not carry out " + storyEvent._subject + "'s action: Invalid verb type.");


            }
        }
        
        // Have every non-player character think about the current storyEvent.

        private void React(StoryEvent storyEvent)
        {
            // Runs after CarryOut, so each NPC thinks about an event whose state changes are
            // already applied.
            foreach (Character character in CharactersOnStage)
            {
                // Players are skipped, so only NPCs update their state from events.
                if (character.Player)
                {
                    continue;
                }

                character.ThinkAboutEvent(storyEvent);
            }
        }

        // Have a character enter the scene.

        private void Enter(Character character)
        {
            // Entering twice throws, so scripts must check OnStage before they add an Enter event.
            if (character.OnStage)
            {
                throw new Exception("Onstage character " + character.Name + " tried to enter stage.");
            }

            character.Enter();

            // Keeps at most one entry per character in the involved list.
            if (!CharactersInvolved.Contains(character))
            {
                CharactersInvolved.Add(character);
            }
        }

        // Have a character exit the scene.

        private void Exit(Character character)
        {
            // Exiting while offstage throws, so scripted exits depend on the character still being
            // on stage.
            if (!character.OnStage)
            {
                throw new Exception("Offstage character " + character.Name + " tried to exit stage.");
            }

            character.Exit();
        }

        // Get any story events generated for this scene.

        private List<StoryEvent> HardCodedEvents()
        {
            // Only the foyer and drawing-room scene types have scripts; any other type adds
            // nothing.
            if (Type == SceneType.FoyerGreeting)
            {
                return FirstSceneEvents();
            }

            else if (Type == SceneType.DrawingRoom)
            {
                return SecondSceneEvents();
            }

            else
            {
                return new List<StoryEvent>();
            }
        }

        // Scene one events.

        private List<StoryEvent> FirstSceneEvents()
        {
            // Events are built first and completed at the end in list order, so an Enter is
            // carried out before the Welcome that follows it.
            List<StoryEvent> events = new List<StoryEvent>();

            // First case: player yet to be welcomed. Mr. Barclay welcomes the Player,
            // the Servant bows, and the maid curtseys.

            if (!_world.Player.Welcomed)
            {
                // The host, servant and maid names must be keys in the world's character
                // dictionary, or the lookup throws.
                events.Add(new StoryEvent(_world.Characters["Mr. Barclay"], Verb.Welcome, _world.Player, 5));
                events.Add(new StoryEvent(_world.Characters["Servant"], Verb.Bow, _world.Player, 1));
                events.Add(new StoryEvent(_world.Characters["Maid"], Verb.Curtsy, _world.Player, 1));
            }
            else
            {
                bool everyoneWelcomed = true;

                // Go through each guest, and if they havent been welcomed, one of them enters and is welcomed.

                foreach (KeyValuePair<string, Character> entry in _world.Characters)
                {
                    // The break limits each round to one guest's entry and welcome, in dictionary
                    // enumeration order.
                    if (!entry.Value.Welcomed && entry.Value.Guest)
                    {
                        events.Add(new StoryEvent(entry.Value, Verb.Enter, 0));
                        // The welcome's intensity is the host's Regard for the guest, so the
                        // host's regard dictionaries need entries for that guest.
                        events.Add(new StoryEvent(_world.Characters["Mr. Barclay"], Verb.Welcome, entry.Value, _world.Characters["Mr. Barclay"].Personality.Regard(entry.Value)));
                        everyoneWelcomed = false;
                        break;
                    }
                }

                // If everyone has been welcomed, Mr. Barclay moves everyone along. If the player is alone with him, he leaves.

                if (everyoneWelcomed)
                {
                    // Sent only in a round where no guest is left to welcome.
                    events.Add(new StoryEvent(_world.Characters["Mr. Barclay"], Verb.MoveAlong, 0));
                }

                // Checked before this round's events run, so the host leaves when at most two
                // characters were on stage as the list was built.
                if (_world.Characters["Mr. Barclay"].OnStage && CharactersOnStage.Count <= 2)
                {
                    events.Add(new StoryEvent(_world.Characters["Mr. Barclay"], Verb.Exit, 0));
                }
            }

            // Carry out each event.

            foreach (StoryEvent thisEvent in events)
            {
                // Completed here, so Update only collects these events.
                CompleteAction(thisEvent);
            }


            return events;
        }

        // Scene two events

        private List<StoryEvent> SecondSceneEvents()
        {
            // Events are queued with fixed name keys that must all exist in the world's
            // dictionary; they are completed together at the end.
            List<StoryEvent> events = new List<StoryEvent>();

            // First things first: have everyone who isn't Mr. Barclay and Professor enter on the first round.

            if (rounds <= 1)
            {
                // Runs when rounds is 0 or 1; OnStage is checked as the list is built, so anyone
                // already present is skipped and no one gets two Enter events.
                foreach (var entry in _world.Characters)
                {
                    if (entry.Key != "Mr. Barclay" && entry.Key != "Professor Squid" && !entry.Value.OnStage)
                    {
                        events.Add(new StoryEvent(entry.Value, Verb.Enter, 0));
                    }
                }
            }

            // Next, if Mrs. Barclay is still on the scene, then have her serve progressively more people. After 10 rounds,
            // she can leave.

            if (_world.Characters["Mrs. Barclay"].OnStage)
            {
                // The serve's intensity equals the round number, so it grows each round; from
                // round 10 an Exit is queued after the serve in the same round, and she is not
                // served again after that because she is no longer on stage.
                events.Add(new StoryEvent(_world.Characters["Mrs. Barclay"], Verb.Serve, SelectRandomOtherCharacter(_world.Characters["Mrs. Barclay"]), rounds));

                // The exit is queued behind the serve, so the serve is completed while she is
                // still on stage.
                if (rounds >= 10)
                {
                    events.Add(new StoryEvent(_world.Characters["Mrs. Barclay"], Verb.Exit, 0));
                }
            }

            // On set rounds, characters leave or enter.

            if (rounds == 3)
            {
                // Only one branch of this chain runs per call; rounds 7, 9, 10 and 11 schedule no
                // movement.
                events.Add(new StoryEvent(_world.Characters["Colonol Katsup"], Verb.Exit, 6));
            }
            else if (rounds == 4)
            {
                events.Add(new StoryEvent(_world.Characters["Maid"], Verb.Exit, 6));
            }
            else if (rounds == 5)
            {
                events.Add(new StoryEvent(_world.Characters["Maria Von Reinburg"], Verb.Exit, 6));
            }
            else if (rounds == 6)
            {
                events.Add(new StoryEvent(_world.Characters["Colonol Katsup"], Verb.Enter, 0));
            }
            else if (rounds == 8)
            {
                events.Add(new StoryEvent(_world.Characters["Professor Squid"], Verb.Enter, 0));
            }

            // From the 12th round on, Professor Squid moves everyone along.

            else if (rounds >= 12)
            {
                // Repeats every round from 12 on, at maximum intensity.
                events.Add(new StoryEvent(_world.Characters["Professor Squid"], Verb.MoveAlong, StoryEvent.MaxIntensity));
            }

            // Carry out each event.

            foreach (StoryEvent thisEvent in events)
            {
                // Completed here, so Update only collects these events.
                CompleteAction(thisEvent);
            }

            return events;
        }

        // Wraps up the scene

        public void Finish()
        {
            // Each NPC gets one final, non-acting update, and any character still on stage is then
            // sent an Exit through CompleteAction.
            foreach (Character character in CharactersOnStage) 
            {
                // Player is only one who shouldn't leave the scene.

                if (character.Player)
                {
                    // The player must have left the stage before Finish is called.
                    throw new Exception("Scene tried to finish while the player was still onstage.");
                }

                // Let character think about the round they are about to miss,
                // but don't act on it.

                List<StoryEvent> lastRounds = character.Update(this, false);

                // Checked after the final update, which may have already produced an exit.
                if (character.OnStage)
                {
                    lastRounds.Add(new StoryEvent(character, Verb.Exit, 0));
                }

                foreach (StoryEvent thisEvent in lastRounds)
                {
                    CompleteAction(thisEvent);
                }
            }

        }

        // Selects a random character other than the one specified. Used for selecting
        // character targets of verbs.

        private Character SelectRandomOtherCharacter(Character selecter)
        {
            Character selected;
            
            // Redraws until it picks someone other than selecter, so callers must make sure
            // another character is on stage.
            do 
            {
                 selected = CharactersOnStage[rand.Next(CharactersOnStage.Count)];
            } while (selected == selecter);

            return selected;
        }

       
    }
}
