// Stands in for the Unity player: builds the scene, runs its first frame, then takes typed taps
// until the end of the input or "quit".
using System;

Scene.Build();
Console.WriteLine(Scene.help);
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    try
    {
        Console.Write(Scene.Command(line));
    }
    catch (Exception exception)
    {
        Console.WriteLine("error: " + (exception.InnerException ?? exception).Message);
    }
}
