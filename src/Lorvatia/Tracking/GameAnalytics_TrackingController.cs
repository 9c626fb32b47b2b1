/*
 * Turns lists of tracking parts into colon-joined design event names and sends them to
 * GameAnalytics, with or without a numeric value. Awake first builds the part-to-name table from
 * the two serialized arrays, then replays any events queued before that, because TrackEvent only
 * queues while isReady is false. The public Track methods map module, topic, difficulty, tab,
 * thaler, pronunciation and element enums to parts through the GetPartFor helpers, append an
 * action part such as Enter, Exit or Pressed, and pass the list on. Topic, area and difficulty
 * entry times are kept in fields so the matching exit calls can send the time spent as the event
 * value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using GameAnalyticsSDK;
using Scripts.App2English.Models;
using Lorvatia.Configuration;

namespace Lorvatia.Tracking
{
  public class TrackingController : MonoBehaviour
  {
    /// <summary>
    /// Paired by index with nameArray, so nameArray must be at least as long as partArray or
    /// FillNamesDictionary throws an index exception.
    /// </summary>
    [SerializeField]
    protected TrackingEventPart[] partArray;

    [SerializeField]
    protected string[] nameArray;
    protected Dictionary<TrackingEventPart, string> trackingPartNames = new Dictionary<TrackingEventPart, string>();

    /// <summary>
    /// False until Awake has filled trackingPartNames; while false, TrackEvent queues instead of
    /// sending.
    /// </summary>
    protected bool isReady = false;
    protected List<TrackingQueueEntry> trackingQueue = new List<TrackingQueueEntry>();

    /// <summary>
    /// Placed only between names, so parts named A, B and Enter give A:B:Enter.
    /// </summary>
    protected string separator = ":";

    protected TopicState CurrentTopic = TopicState.None;
    /// <summary>
    /// Zero means no timed topic is running; TrackTopicExit sends nothing while this is below 0.1.
    /// </summary>
    protected float TimeOfTopicEntering = 0;

    /// <summary>
    /// Set only by TrackAreaEnter with captureTimeSpent and cleared by cancel or a timed exit;
    /// below 0.1 the timed TrackAreaExit sends nothing.
    /// </summary>
    protected float TimeOfAreaEntering = 0;

    protected Difficulty CurrentDifficulty = Difficulty.NotSet;
    protected float TimeOfDifficultyEntering = 0;

    private void Awake()
    {
      FillNamesDictionary();
      isReady = true;
      ExecuteQueue();
    }

    //fill with tracking names for all tracking parts
    protected void FillNamesDictionary()
    {
      // Pairs with INVALID or an empty name are logged and skipped, and a repeated part keeps its
      // first name.
      trackingPartNames.Clear();

      for (int i = 0; i < partArray.Length; i++)
      {
        TrackingEventPart part = partArray[i];
        string name = nameArray[i];
        if (part != TrackingEventPart.INVALID && !String.Empty.Equals(name))
        {
          if (!trackingPartNames.ContainsKey(part))
            trackingPartNames.Add(part, name);
          else
            Debug.LogError("Tracking names already contain key " + part + "!");
        }
        else
          Debug.LogError("Could not use tracking name : " + part + " / " + name + "!");
      }

      //make sure every part has a name
      foreach (TrackingEventPart part in Enum.GetValues(typeof(TrackingEventPart)))
      {
        // Every remaining part gets a fallback name so GetEventName never fails for a defined
        // part; values 0 to 198 get the enum name plus its number, e.g. a part Start with value 5
        // becomes Start(5), others just the enum name.
        if (part != TrackingEventPart.INVALID && !trackingPartNames.ContainsKey(part))
        {
          if ((int)part >= 0 && (int)part < 199)
          {
            var builder = new StringBuilder();
            builder.Append(part);
            builder.Append("(");
            builder.Append((int)part);
            builder.Append(")");
            trackingPartNames.Add(part, builder.ToString());
          }
          else
            trackingPartNames.Add(part, part.ToString());
        }
      }

    }

    //build the event name according to the order of the given tracking parts
    //we can use up to five tracking parts per event
    protected string GetEventName(List<TrackingEventPart> eventParts)
    {
      // Returns String.Empty on any error, which TrackEvent reads as do not send: fewer than 1 or
      // more than 5 parts, a part with no name, or a name that is empty or over 64 characters. For
      // example, parts named M1, Easy and Start give M1:Easy:Start.
      var builder = new StringBuilder();

      //first check whether the given array is correct
      if (eventParts.Count < 1 || eventParts.Count > 5)
      {
        Debug.LogError("No correct number of event parts found (" + eventParts.Count + ")!");
        return String.Empty;
      }

      //foreach contained event part we look whether we have a value for this part
      //prepare an event name afterwards
      foreach (TrackingEventPart eventPart in eventParts)
      {
        if (!trackingPartNames.ContainsKey(eventPart))
        {
          Debug.LogError("Name for tracking part not found: " + eventPart + "!");
          return String.Empty;
        }

        string namePart = trackingPartNames[eventPart];

        if (namePart.Length <= 0 || namePart.Length > 64)
        {
          Debug.LogError("Name for tracking part is too long or short: " + namePart + "!");
          return String.Empty;
        }

        if (builder.Length > 0)
          builder.Append(separator);

        builder.Append(namePart);
      }
      return builder.ToString();
    }

    //we can send one event for sure!
    protected void TrackEvent(List<TrackingEventPart> parts)
    {
      // Before Awake the caller's list itself is queued, not a copy, and the name is only built
      // when ExecuteQueue replays it.
      if (!isReady)
      {
        var queueEntry = new TrackingQueueEntry();
        queueEntry.Parts = parts;
        trackingQueue.Add(queueEntry);
        return;
      }

      string eventName = GetEventName(parts);

      if (!String.Empty.Equals(eventName))
      {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
      }
    }

    //we can send one event for sure!
    protected void TrackEvent(List<TrackingEventPart> parts, float eventValue)
    {
      if (!isReady)
      {
        var queueEntry = new TrackingQueueEntry();
        queueEntry.Parts = parts;
        // Setting EventValue also sets HasValue, which is how ExecuteQueue picks the overload on
        // replay.
        queueEntry.EventValue = eventValue;
        trackingQueue.Add(queueEntry);
        return;
      }

      string eventName = GetEventName(parts);

      if (!String.Empty.Equals(eventName))
      {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName, eventValue);
      }
    }

    protected void ExecuteQueue()
    {
      if (!isReady)
      {
        Debug.LogWarning("Cannot execute Queue, because the tracking controller is not ready.");
        return;
      }

      // Runs after isReady is true, so each replayed TrackEvent sends rather than adding to the
      // list being iterated.
      foreach (TrackingQueueEntry queueEntry in trackingQueue)
      {
        if (!queueEntry.HasValue)
          TrackEvent(queueEntry.Parts);
        else
          TrackEvent(queueEntry.Parts, queueEntry.EventValue);
      }
      trackingQueue.Clear();
    }

    protected TrackingEventPart GetPartForModuleId(Lorvatia.Configuration.ModuleConfigId moduleId)
    {
      // INVALID, returned for any other id, never has an entry in trackingPartNames, so an event
      // containing it is logged and rejected by GetEventName; the other GetPartFor helpers behave
      // the same.
      var part = TrackingEventPart.INVALID;
      if (moduleId == Lorvatia.Configuration.ModuleConfigId.Module1)
        part = TrackingEventPart.Module1;
      else if (moduleId == Lorvatia.Configuration.ModuleConfigId.Module2)
        part = TrackingEventPart.Module2;
      else if (moduleId == Lorvatia.Configuration.ModuleConfigId.Module3)
        part = TrackingEventPart.Module3;

      return part;
    }

    protected TrackingEventPart GetPartForTopicId(TopicState topicId)
    {
      var part = TrackingEventPart.INVALID;
      if (topicId == TopicState.Room)
        part = TrackingEventPart.TopicRoom;
      else if (topicId == TopicState.Kitchen)
        part = TrackingEventPart.TopicKitchen;
      else if (topicId == TopicState.Garden)
        part = TrackingEventPart.TopicGarden;

      return part;
    }

    protected TrackingEventPart GetPartForDifficulty(Lorvatia.Configuration.Difficulty difficulty)
    {
      var part = TrackingEventPart.INVALID;
      if (difficulty == Lorvatia.Configuration.Difficulty.Easy)
        part = TrackingEventPart.DifficultyEasy;
      else if (difficulty == Lorvatia.Configuration.Difficulty.Medium)
        part = TrackingEventPart.DifficultyMedium;
      else if (difficulty == Lorvatia.Configuration.Difficulty.Hard)
        part = TrackingEventPart.DifficultyHard;

      return part;
    }

    protected TrackingEventPart GetPartForTabId(TabId tabId)
    {
      var part = TrackingEventPart.INVALID;
      if (tabId == TabId.Information)
        part = TrackingEventPart.Information;
      else if (tabId == TabId.Clocks)
        part = TrackingEventPart.ClockSystem;
      else if (tabId == TabId.Timelimit)
        part = TrackingEventPart.TimeLimit;
      else if (tabId == TabId.Apps)
        part = TrackingEventPart.AppsAndMore;

      return part;
    }

    protected TrackingEventPart GetPartForThaler(AchievementThaler thaler)
    {
      var part = TrackingEventPart.INVALID;
      if (thaler == AchievementThaler.Bee)
        part = TrackingEventPart.BeeThaler;
      else if (thaler == AchievementThaler.Hare)
        part = TrackingEventPart.RabbitThaler;
      else if (thaler == AchievementThaler.Mouse)
        part = TrackingEventPart.MouseThaler;
      else if (thaler == AchievementThaler.Owl)
        part = TrackingEventPart.OwlThaler;

      return part;
    }

    protected TrackingEventPart GetPartForAudioPronounciation(AudioPronounciation audioPronounciation)
    {
      var part = TrackingEventPart.INVALID;
      if (audioPronounciation == AudioPronounciation.EastGerman)
        part = TrackingEventPart.EastGerman;
      else if (audioPronounciation == AudioPronounciation.WestGerman)
        part = TrackingEventPart.WestGerman;

      return part;
    }

    protected TrackingEventPart GetPartForConstructElementType(ConstructElementType constructElementType)
    {
      var part = TrackingEventPart.INVALID;
      if (constructElementType == ConstructElementType.Building)
        part = TrackingEventPart.BuildingElement;
      else if (constructElementType == ConstructElementType.Decoration)
        part = TrackingEventPart.DecorationElement;

      return part;
    }

    /// <summary>
    /// part3 and part4 are optional and dropped when INVALID, so the event has two to four parts
    /// before the value.
    /// </summary>
    protected void DoTrackValue(TrackingEventPart part1, TrackingEventPart part2, float eventValue, TrackingEventPart part3 = TrackingEventPart.INVALID, TrackingEventPart part4 = TrackingEventPart.INVALID)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(part1);
      parts.Add(part2);
      if (part3 != TrackingEventPart.INVALID)
        parts.Add(part3);
      if (part4 != TrackingEventPart.INVALID)
        parts.Add(part4);

      TrackEvent(parts, eventValue);
    }

    public void TrackAreaEnter(Lorvatia.Configuration.ModuleConfigId moduleId, TrackingEventPart part2 = TrackingEventPart.INVALID, Lorvatia.Configuration.Difficulty difficulty = Lorvatia.Configuration.Difficulty.NotSet, bool captureTimeSpent = false)
    {
      // Difficulty NotSet, the default, maps to INVALID and is left out, but an unmapped module id
      // is kept as part1, so GetEventName rejects that event.
      TrackAreaEnter(GetPartForModuleId(moduleId), part2, GetPartForDifficulty(difficulty), captureTimeSpent);
    }


    public void TrackAreaEnter(TrackingEventPart part1, TrackingEventPart part2 = TrackingEventPart.INVALID, TrackingEventPart part3 = TrackingEventPart.INVALID, bool captureTimeSpent = false)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(part1);
      if (part2 != TrackingEventPart.INVALID)
        parts.Add(part2);
      if (part3 != TrackingEventPart.INVALID)
        parts.Add(part3);
      parts.Add(TrackingEventPart.Enter);
      // The entry time is recorded only on request; the timed TrackAreaExit depends on it.
      if (captureTimeSpent)
        TimeOfAreaEntering = Time.time;
      TrackEvent(parts);
    }

    public void TrackAreaStart(TrackingEventPart part1)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(part1);
      parts.Add(TrackingEventPart.Start);

      TrackEvent(parts);
    }

    public void TrackAreaCancel(Lorvatia.Configuration.ModuleConfigId moduleId)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(GetPartForModuleId(moduleId));
      parts.Add(TrackingEventPart.Cancel);

      // Clearing the entry time makes a later timed TrackAreaExit send nothing.
      TimeOfAreaEntering = 0;

      TrackEvent(parts);
    }

    //playedSeconds == -1f means: send no value information (caution!)
    public void TrackAreaExit(Lorvatia.Configuration.ModuleConfigId moduleId, TrackingEventPart part2 = TrackingEventPart.INVALID, float playedSeconds = -1f)
    {
      // Resolves to the float overload, since playedSeconds is a float.
      TrackAreaExit(GetPartForModuleId(moduleId), part2, playedSeconds);
    }

    public void TrackAreaExit(TrackingEventPart part1, TrackingEventPart part2 = TrackingEventPart.INVALID, bool useCapturedTime = false)
    {
      // Sends the time since the captured area entry as the value and then clears it; nothing is
      // sent when no entry time is stored. E.g. entered at 12.0 s and called at 42.5 s sends 30.5
      // through the float overload.
      if (TimeOfAreaEntering < 0.1f)
        return;

      float timeSpent = Time.time - TimeOfAreaEntering;
      TrackAreaExit(part1, part2, timeSpent);
      TimeOfAreaEntering = 0;
    }

    //playedSeconds == -1f means: send no value information (caution!)
    public void TrackAreaExit(TrackingEventPart part1, TrackingEventPart part2 = TrackingEventPart.INVALID, float playedSeconds = -1f)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(part1);
      if (part2 != TrackingEventPart.INVALID)
        parts.Add(part2);
      parts.Add(TrackingEventPart.Exit);

      // A negative playedSeconds, -1 by default, sends the event without a value; 0 and above are
      // sent as the value.
      if (playedSeconds < 0f)
        TrackEvent(parts);
      else
        TrackEvent(parts, playedSeconds);
    }

    public void TrackModuleStart(Lorvatia.Configuration.ModuleConfigId moduleId, Lorvatia.Configuration.Difficulty difficulty)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(GetPartForModuleId(moduleId));
      // Unlike TrackModuleFailAttempt, a NotSet difficulty is not skipped here; it maps to INVALID
      // and the event is rejected.
      parts.Add(GetPartForDifficulty(difficulty));
      parts.Add(TrackingEventPart.Start);

      TrackEvent(parts);
    }

    public void TrackModuleStart(TopicState topic, Lorvatia.Configuration.Difficulty difficulty, Lorvatia.Configuration.ModuleConfigId module)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(GetPartForTopicId(topic));
      parts.Add(GetPartForDifficulty(difficulty));
      parts.Add(GetPartForModuleId(module));
      parts.Add(TrackingEventPart.Start);

      TrackEvent(parts);
    }

    public void TrackModuleFailAttempt(Lorvatia.Configuration.ModuleConfigId moduleId, Lorvatia.Configuration.Difficulty difficulty = Lorvatia.Configuration.Difficulty.NotSet)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(GetPartForModuleId(moduleId));
      if (difficulty != Lorvatia.Configuration.Difficulty.NotSet)
        parts.Add(GetPartForDifficulty(difficulty));
      parts.Add(TrackingEventPart.FailedAttempt);

      TrackEvent(parts);
    }

    public void TrackModuleThalerGain(Lorvatia.Configuration.ModuleConfigId moduleId, Lorvatia.Configuration.AchievementThaler thaler, Lorvatia.Configuration.Difficulty difficulty)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(GetPartForModuleId(moduleId));
      parts.Add(GetPartForThaler(thaler));
      parts.Add(GetPartForDifficulty(difficulty));
      parts.Add(TrackingEventPart.Gain);

      TrackEvent(parts);
    }

    public void TrackThalerGain(Lorvatia.Configuration.AchievementThaler thaler, Lorvatia.Configuration.Difficulty difficulty)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(GetPartForThaler(thaler));
      parts.Add(GetPartForDifficulty(difficulty));
      parts.Add(TrackingEventPart.Gain);

      TrackEvent(parts);
    }

    public void TrackPressed(Lorvatia.Configuration.ModuleConfigId moduleId, TrackingEventPart part2, Lorvatia.Configuration.Difficulty difficulty)
    {
      TrackPressed(GetPartForModuleId(moduleId), part2, GetPartForDifficulty(difficulty));
    }

    public void TrackPressed(TrackingEventPart part1, Lorvatia.Configuration.TabId tabId)
    {
      TrackPressed(part1, GetPartForTabId(tabId), TrackingEventPart.INVALID);
    }

    public void TrackPressed(TrackingEventPart part1, TrackingEventPart part2, TrackingEventPart part3 = TrackingEventPart.INVALID)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(part1);
      parts.Add(part2);
      if (part3 != TrackingEventPart.INVALID)
        parts.Add(part3);
      parts.Add(TrackingEventPart.Pressed);

      TrackEvent(parts);
    }

    public void TrackActivation(TrackingEventPart part1, TabId tabId, AudioPronounciation audioPronounciation = AudioPronounciation.INVALID)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(part1);
      parts.Add(GetPartForTabId(tabId));
      // The INVALID default leaves the pronunciation out, giving part1, the tab part and Activate.
      if (audioPronounciation != AudioPronounciation.INVALID)
        parts.Add(GetPartForAudioPronounciation(audioPronounciation));
      parts.Add(TrackingEventPart.Activate);

      TrackEvent(parts);
    }

    public void TrackValue(TrackingEventPart part1, TabId tabId, float eventValue)
    {
      // Value is passed as part3, giving part1, the tab part and Value, with eventValue as the
      // number.
      DoTrackValue(part1, GetPartForTabId(tabId), eventValue, TrackingEventPart.Value);
    }

    public void TrackElementBuy(TrackingEventPart part1, Lorvatia.Configuration.ConstructElementType constructElementType, float elementId)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(part1);
      parts.Add(GetPartForConstructElementType(constructElementType));
      parts.Add(TrackingEventPart.Buy);
      // elementId is cast straight to a TrackingEventPart, so it must equal the number of a
      // defined part, or the event has no name and is rejected; a fractional id is truncated, e.g.
      // 12.7 becomes part 12.
      parts.Add((TrackingEventPart)elementId);

      TrackEvent(parts);
    }

    public void TrackGridElementAmount(Lorvatia.Configuration.ConstructElementType constructElementType, float eventValue)
    {
      // An unmapped element type gives INVALID and is dropped, leaving ConstructionModule, Grid
      // and Amount.
      DoTrackValue(TrackingEventPart.ConstructionModule, TrackingEventPart.Grid, eventValue, GetPartForConstructElementType(constructElementType), TrackingEventPart.Amount);
    }

    public void TrackInventoryElements(float eventValue)
    {
      DoTrackValue(TrackingEventPart.ConstructionModule, TrackingEventPart.Inventory, eventValue, TrackingEventPart.Elements);
    }

    public void TrackTopicEnter(TopicState topicId)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(GetPartForTopicId(topicId));
      parts.Add(TrackingEventPart.Enter);

      // Stored for TrackTopicExit, TrackTopicCancel and TrackTopicDifficultyExit.
      this.CurrentTopic = topicId;
      this.TimeOfTopicEntering = Time.time;

      TrackEvent(parts);
    }

    public void TrackTopicExit()
    {
      // Nothing is sent without a current topic or after an earlier exit or cancel cleared the
      // entry time; CurrentTopic stays set, so a second exit is skipped by the time check. E.g.
      // entered at 100 s and exited at 160 s sends 60 as the value.
      if (this.CurrentTopic == TopicState.None || this.TimeOfTopicEntering < 0.1f)
        return;

      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(GetPartForTopicId(this.CurrentTopic));
      parts.Add(TrackingEventPart.Exit);

      float timeSpent = Time.time - this.TimeOfTopicEntering;

      this.TimeOfTopicEntering = 0;

      TrackEvent(parts, timeSpent);
    }

    public void TrackTopicDifficultyEnter(TopicState topic, Difficulty difficulty, bool captureTimeSpent = false)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(GetPartForTopicId(topic));
      parts.Add(GetPartForDifficulty(difficulty));
      parts.Add(TrackingEventPart.Enter);

      this.CurrentDifficulty = difficulty;
      if (captureTimeSpent)
        this.TimeOfDifficultyEntering = Time.time;

      TrackEvent(parts);
    }

    public void TrackTopicDifficultyExit(bool useCapturedTime = false)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      // Built from the stored topic and difficulty; with topic None the part is INVALID and the
      // event is rejected.
      parts.Add(GetPartForTopicId(this.CurrentTopic));
      parts.Add(GetPartForDifficulty(this.CurrentDifficulty));
      parts.Add(TrackingEventPart.Exit);

      if (useCapturedTime)
      {
        float timeSpent = Time.time - this.TimeOfDifficultyEntering;
        TrackEvent(parts, timeSpent);
        this.TimeOfDifficultyEntering = 0;
      }
      else
        TrackEvent(parts);
    }

    public void TrackTopicCancel()
    {
      if (this.CurrentTopic == TopicState.None)
        return;

      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(GetPartForTopicId(this.CurrentTopic));
      parts.Add(TrackingEventPart.Cancel);

      // Only the entry time is cleared; CurrentTopic stays until ResetTopicToNone, so a later
      // TrackTopicExit sends nothing.
      this.TimeOfTopicEntering = 0;

      TrackEvent(parts);
    }

    public void ResetTopicToNone()
    {
      this.CurrentTopic = TopicState.None;
    }

    public void TrackVocabularyActivated(VocabularyIdentifier id)
    {
      TrackingEventPart part;
      try
      {
        // Needs a TrackingEventPart with the same name as the identifier; Enum.Parse throws
        // ArgumentException when none matches, which is logged and nothing is sent.
        part = (TrackingEventPart)Enum.Parse(typeof(TrackingEventPart), id.ToString());
      }
      catch (ArgumentException)
      {
        Debug.LogError("GameAnalytics Tracking is not up to date with VocabularyDatabase. Failed to track vocabulary " + id.ToString());
        return;
      }

      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(TrackingEventPart.Dictionary);
      parts.Add(TrackingEventPart.Word);
      parts.Add(TrackingEventPart.Active);
      parts.Add(part);

      TrackEvent(parts);
    }

    public void TrackActiveWords(int numActiveWords)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(TrackingEventPart.Dictionary);
      parts.Add(TrackingEventPart.ActiveWords);
      parts.Add(TrackingEventPart.Amount);

      TrackEvent(parts, numActiveWords);
    }
    public void TrackInactiveWords(int numInactiveWords)
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      parts.Add(TrackingEventPart.Dictionary);
      parts.Add(TrackingEventPart.InactiveWords);
      parts.Add(TrackingEventPart.Amount);

      TrackEvent(parts, numInactiveWords);
    }


    public void TrackFullVersionButtonPressed()
    {
      List<TrackingEventPart> parts = new List<TrackingEventPart>();

      // With one part the event name is just that part's name.
      parts.Add(TrackingEventPart.FullVersionButtonPressed);

      TrackEvent(parts);
    }



  }

  /// <summary>
  /// One event deferred until the controller is ready; HasValue tells ExecuteQueue whether to
  /// replay it with or without a value.
  /// </summary>
  public class TrackingQueueEntry
  {
    protected float eventValue;

    public TrackingQueueEntry()
    {
      this.HasValue = false;
    }

    public List<TrackingEventPart> Parts { get; set; }

    public bool HasValue { get; set; }

    public float EventValue
    {
      get
      {
        return eventValue;
      }
      set
      {
        // Any assignment, including 0, marks the entry as having a value.
        eventValue = value;
        this.HasValue = true;
      } 
    }
  }
}
