/// <summary>
/// The chat rooms; each name is also its path in the database.
/// </summary>
public enum ChartRoomIds
{
    CommonChartMessage,
    ChampionRoomChartMessage,
}

/// <summary>
/// Messenger events for chat messages, by sender.
/// </summary>
public enum ChartMessageType
{
    system,
    users,
}
