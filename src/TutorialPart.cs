using System;
using LegendaryGlobals;

/// <summary>
/// One tutorial step, as TutorialManager.GetTutorialPart returns it. Its state is read from and
/// written to the player's data each time.
/// </summary>
public class TutorialPart
{
    public TUTORIAL_PART_ID PartId;

    public TutorialPart(TUTORIAL_PART_ID _partId)
    {
        PartId = _partId;
    }

    public bool IsFinished
    {
        get
        {
            return TutorialManager.instance.IsPartFinished(PartId);
        }
    }

    /// <summary>
    /// True while this is the first unfinished step of TutorialManager.PartsOrder.
    /// </summary>
    public bool IsAvailable
    {
        get
        {
            return TutorialManager.instance.GetAvailablePart() == PartId;
        }
    }

    /// <summary>
    /// Finished at once locally, then saved on the server.
    /// </summary>
    public void MarkAsFinished()
    {
        if (!IsFinished && TutorialManager.instance.SetPartFinished(PartId, true))
        {
            GameSparksManager.instance.SaveTutorialPartFinished(PartId);
        }
    }

    /// <summary>
    /// The player left the step: the step before it opens again, so the tutorial leads back through
    /// it. Only the local state changes.
    /// </summary>
    public void MarkAsFailed()
    {
        int index = Array.IndexOf(TutorialManager.PartsOrder, PartId);
        if (index > 0)
        {
            TutorialManager.instance.SetPartFinished(TutorialManager.PartsOrder[index - 1], false);
        }
    }
}
