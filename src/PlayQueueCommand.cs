using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the ranking services: their public calls queue commands, and Update carries the queued
/// commands out one after another, in the order they were queued, through the Q* method of the
/// subclass. A command queued while the queue is being run waits for the next frame.
/// </summary>
public abstract class PlayQueueCommand : MonoBehaviour
{
    public enum CommandType
    {
        Login,
        ReportScore,
        ShowLeaderboards,
        UpdateRankings,
        UpdateRanking,
        ShowAchievements,
        AchievementIncrement,
        AchievementUnlock,
        AchievementReveal,
        LoadAchievements
    }

    private struct Command
    {
        public CommandType m_type;
        public string[] m_args;
    }

    private readonly Queue<Command> m_commands = new Queue<Command>();

    /// <summary>
    /// Queues a command with its arguments as text (numbers as ToString() writes them): ReportScore
    /// (leaderboard ID, score), ShowLeaderboards (none for all of them, or a leaderboard ID),
    /// UpdateRanking (leaderboard ID), AchievementIncrement (achievement ID, steps),
    /// AchievementUnlock and AchievementReveal (achievement ID); the others take none.
    /// </summary>
    public void QueueMethod(CommandType type, params string[] args)
    {
        m_commands.Enqueue(new Command { m_type = type, m_args = args ?? new string[0] });
    }

    /// <summary>
    /// Subclasses that hook callbacks at enable and disable call these first (base.OnEnable()).
    /// The queue needs nothing here: while the component is disabled Update does not run, and the
    /// commands wait until it is enabled again.
    /// </summary>
    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    private void Update()
    {
        // Only the commands queued before this frame run now; the ones they queue run next frame.
        int count = m_commands.Count;
        for (int i = 0; i < count && m_commands.Count > 0; i++)
        {
            Run(m_commands.Dequeue());
        }
    }

    private void Run(Command command)
    {
        string[] args = command.m_args;
        switch (command.m_type)
        {
            case CommandType.Login:
                QConnect();
                break;
            case CommandType.ReportScore:
                QSubmitScore(args[0], long.Parse(args[1]));
                break;
            case CommandType.ShowLeaderboards:
                if (args.Length > 0)
                    QShowLeaderboard(args[0]);
                else
                    QShowLeaderboardsUI();
                break;
            case CommandType.UpdateRankings:
                QUpdateRankings();
                break;
            case CommandType.UpdateRanking:
                QUpdateRanking(args[0]);
                break;
            case CommandType.ShowAchievements:
                QShowAchievements();
                break;
            case CommandType.AchievementIncrement:
                QAchievementIncrement(args[0], int.Parse(args[1]));
                break;
            case CommandType.AchievementUnlock:
                QAchievementUnlock(args[0]);
                break;
            case CommandType.AchievementReveal:
                QAchievementReveal(args[0]);
                break;
            case CommandType.LoadAchievements:
                QLoadAchievements();
                break;
        }
    }

    protected abstract void QConnect();

    protected abstract void QSubmitScore(string leaderboardId, long scores);

    protected abstract void QShowLeaderboard(string leaderboardId);

    protected abstract void QShowLeaderboardsUI();

    protected abstract void QUpdateRankings();

    protected abstract void QUpdateRanking(string leaderboardId);

    protected abstract void QShowAchievements();

    protected abstract void QAchievementIncrement(string achievementId, int numSteps);

    protected abstract void QAchievementUnlock(string achievementId);

    protected abstract void QAchievementReveal(string achievementId);

    protected abstract void QLoadAchievements();
}
