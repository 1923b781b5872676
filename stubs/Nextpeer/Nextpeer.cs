// Stand-in for the Nextpeer multiplayer SDK: no tournament is ever joined.
public static class Nextpeer
{
    public static bool IsCurrentlyInTournament() => false;
}
