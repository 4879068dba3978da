// Stand-in for the product executable (see QtoBooster.csproj); it does nothing when run.
static class Program
{
    static void Main()
    {
    }
}
