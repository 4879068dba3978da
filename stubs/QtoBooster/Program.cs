// Stand-in for the QTOBooster product executable; it does nothing when run.
static class Program
{
    static void Main()
    {
    }
}
