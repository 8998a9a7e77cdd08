using System;
using UnityEngine;

// Builds the scene, runs frames until the logo video ends, then takes one action a line.
Scene scene = Scene.Build();
while (scene.m_logo.gameObject.activeSelf)
    Engine.RunFrame(Scene.Frame);
Console.WriteLine(scene.Screen());
string line;
while ((line = Console.ReadLine()) != null)
    Console.WriteLine(scene.Do(line));
