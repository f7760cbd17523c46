/*
 * Each message type has one Ticker holding its interval and elapsed time. Trigger restarts it, and
 * Update advances every running ticker by Time.deltaTime, stopping it once elapsed reaches
 * interval. IsRunning and CountDownPercent only read it, so Update must be called each frame for
 * cooldowns to expire.
 */
using System.Collections.Generic;
using Jalrinor.Shooter.Messages;
using UnityEngine;

/// <summary>
/// Cooldowns by message type, in game time. A ticker is ready until triggered, then counts its
/// interval down.
/// </summary>
public class MessageTickers
{
    class Ticker
    {
        public float interval;
        public float elapsed;
        public bool running;
    }

    Dictionary<MessageType, Ticker> tickers = new Dictionary<MessageType, Ticker>();

    public void AddTicker(MessageType type, float interval)
    {
        Ticker ticker = new Ticker();
        ticker.interval = interval;
        // Adding a type again replaces its ticker and leaves it ready.
        tickers[type] = ticker;
    }

    public void Trigger(MessageType type)
    {
        Ticker ticker;
        // Triggering a type with no ticker is ignored.
        if (tickers.TryGetValue(type, out ticker))
        {
            ticker.elapsed = 0f;
            ticker.running = true;
        }
    }

    public bool IsRunning(MessageType type)
    {
        Ticker ticker;
        return tickers.TryGetValue(type, out ticker) && ticker.running;
    }

    /// <summary>
    /// How far the cooldown is: 1 (or more) when ready.
    /// </summary>
    public float CountDownPercent(MessageType type)
    {
        Ticker ticker;
        // A zero or negative interval counts as ready, which also avoids dividing by zero.
        if (!tickers.TryGetValue(type, out ticker) || !ticker.running || ticker.interval <= 0f)
        {
            return 1f;
        }
        // Example: interval 5 and elapsed 2 give 0.4.
        return ticker.elapsed / ticker.interval;
    }

    public void Update()
    {
        foreach (Ticker ticker in tickers.Values)
        {
            if (ticker.running)
            {
                ticker.elapsed += Time.deltaTime;
                if (ticker.elapsed >= ticker.interval)
                {
                    ticker.running = false;
                }
            }
        }
    }
}
