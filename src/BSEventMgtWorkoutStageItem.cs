/*
 * Refers to one stage within a workout round. An exercise inside a composed stage also carries the
 * composed stage's index and repetition. The getters fall back to 0, -1 or "n/a" when no stage is
 * set.
 */
using UnityEngine;
public class BSEventMgtWorkoutStageItem
{
    protected int __roundIndex;
    protected BSEventMgtWorkoutStage __stage;

    protected int __stageComposedIndex = -1;
    protected int __stageComposedRepetition = -1;

    public BSEventMgtWorkoutStageItem(int _roundIndex, BSEventMgtWorkoutStage _stage, int _stageComposedIndex = -1, int _stageComposedRepetition = -1)
    {
        __roundIndex = _roundIndex;
        __stage = _stage;
        __stageComposedIndex = _stageComposedIndex;
        __stageComposedRepetition = _stageComposedRepetition;       
    }

    public int getRoundIndex()
    {
        return __roundIndex;
    }
    /// <summary>
    /// Inside a composed stage, the outer index stored here is the stage index, and the inner
    /// stage's own index becomes the sub-index. Otherwise the sub-index is -1.
    /// </summary>
    public int getStageIndex()
    {
        if (__stageComposedIndex >= 0)
        {
            return __stageComposedIndex;
        }
        if (__stage == null)
        {
            return 0;
        }


        return __stage.getIndex();
    }
    public int getStageSubIndex()
    {
        if (__stageComposedIndex >= 0 && __stage != null)
        {
            return __stage.getIndex();
        }
        return -1;
    }
    public int getStageComposedRepetition()
    {
        return __stageComposedRepetition;
    }

    public string getName()
    {
        if (__stage == null)
        {
            return "n/a";
        }
        return __stage.getName();
    }
    public int getNbReps()
    {
        if (__stage == null)
        {
            return 0;
        }
        return __stage.getNbReps();
    }
}
