// Starts the game: builds the scene, then runs one typed command a line until quit or the end of input.
using System;

Scene scene = new Scene();
Console.Write(scene.Screen());
string line;
while (!scene.quit && (line = Console.ReadLine()) != null)
{
    if (line.Trim() != "")
    {
        scene.Do(line);
        Console.Write(scene.Screen());
    }
}
