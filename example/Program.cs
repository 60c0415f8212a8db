// The start: plays Unity's part for one restaurant. It builds the scene from the game's own components with
// their serialized fields set by name (what a scene file does), then reads commands from standard input and
// runs frames for each, printing the HUD after every command. No game logic lives here.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using _Scripts.Helpers;
using _Scripts.Managers;
using _Scripts.Profiles;
using _Scripts.Systems;
using _Scripts.Systems.Player;
using _Scripts.Systems.Worker;
using _Scripts.TestingFolder;
using EasyMobile;
using TMPro;
using UnityEngine;

internal static class Program
{
    private static FloatingJoystick joystick => Restaurant.Joystick;

    private static void Main()
    {
        // Both the current and the default thread culture are set to invariant, so numbers are
        // read and printed with a dot as the decimal separator (for example "2.5", "0.0") whatever
        // the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Restaurant.Build();
        Host.Step();

        string line;
        // ReadLine gives null at the end of input, which ends the run.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with '#' are skipped without an echo or a HUD line.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // The line is split into at most three parts, so everything after the second word
            // stays in cmd[2]: "walk 0 1 2.5" gives ["walk", "0", "1 2.5"].
            Run(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries));
            // The HUD is printed after every command, including unknown ones.
            PrintHud();
        }
    }

    private static void Run(string[] cmd)
    {
        switch (cmd[0])
        {
            case "walk":
                // walk X Z SECONDS: cmd[2] holds "Z SECONDS", so "walk 0 1 2.5" steers (0, 1) for
                // 2.5 seconds.
                joystick.Direction = new Vector2(F(cmd[1]), F(cmd[2].Split(' ')[0]));
                Host.Run(F(cmd[2].Split(' ')[1]));
                // Centring the joystick and stepping once more lets the player stop before the HUD
                // reads its position.
                joystick.Direction = Vector2.zero;
                Host.Step();
                break;
            case "wait":
                Host.Run(F(cmd[1]));
                break;
            case "click":
                // The drawn button whose label, less its end spaces (an input line can't keep them), is LABEL.
                var label = string.Join(" ", cmd.Skip(1));
                // "Button: " is 8 characters, so l[8..] is the drawn label. The press uses the
                // drawn text with its end spaces. If no drawn button matches, the typed label is
                // pressed as it is.
                Host.Press(Host.GuiLines.FirstOrDefault(l => l.StartsWith("Button: ") && l[8..].TrimEnd() == label)?[8..] ?? label);
                Host.Run(0.1f);
                PrintGui();
                break;
            case "type":
                // Spaces split the words, so the field name is typed with underscores in place of
                // spaces. The value is the rest of the line, or empty if none is given.
                Host.Type(cmd[1].Replace('_', ' '), cmd.Length > 2 ? cmd[2] : "");
                Host.Run(0.1f);
                PrintGui();
                break;
            case "call":
                try
                {
                    // cmd[2] becomes a name and at most one argument: "SetState 3" gives
                    // ["SetState", "3"].
                    Call(cmd[1], cmd[2].Split(' ', 2));
                }
                catch (Exception e) when (e is ArgumentException or FormatException or InvalidCastException or OverflowException)
                {
                    // An enum name or argument that the parameter or field can't take.
                    Console.WriteLine($"no {cmd[1]}.{cmd[2]}: {e.Message}");
                }

                // Time runs even when the call failed, so every call costs 0.1 s.
                Host.Run(0.1f);
                break;
            default:
                Console.WriteLine("unknown command " + cmd[0]);
                break;
        }
    }

    /// <summary>
    /// What a uGUI button's OnClick or a later script calls: a method of the active component with that type name,
    /// a static method of that type, or one on its static Instance; or a public field of that component.
    /// </summary>
    private static void Call(string objectName, string[] methodAndArg)
    {
        // Types are looked up by simple name in the game's assembly and then the plugin's; the
        // first match wins.
        var type = typeof(BoardingManager).Assembly.GetTypes().Concat(typeof(SupersonicWisdomPlugin).Assembly.GetTypes())
            .FirstOrDefault(t => t.Name == objectName);
        // A component type resolves to the first active object in Host.Objects that has it. Any
        // other type resolves to the value of its static Instance property, or null if it has
        // none.
        object target = type != null && typeof(Component).IsAssignableFrom(type)
            ? Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null)
            : (object) type?.GetProperty("Instance")?.GetValue(null);
        // The parameter count must equal the number of words after the name: "Foo" needs no
        // parameters, "Foo 3" needs one.
        var method = (target?.GetType() ?? type)?.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == methodAndArg[0] && m.GetParameters().Length == methodAndArg.Length - 1);
        var field = target?.GetType().GetField(methodAndArg[0]);
        // A field is set only when no method matched and exactly one value was given.
        if (method == null && field != null && methodAndArg.Length == 2)
        {
            // A public field, as an Inspector value or another script would set it.
            field.SetValue(target, Convert.ChangeType(methodAndArg[1], field.FieldType, CultureInfo.InvariantCulture));
            return;
        }

        if (method == null)
        {
            Console.WriteLine($"no {objectName}.{methodAndArg[0]}");
            return;
        }

        // An instance method needs a target; a static method runs even with no active object.
        if (target == null && !method.IsStatic)
        {
            Console.WriteLine($"no active {objectName}");
            return;
        }

        // Each parameter receives the one argument string. An enum is parsed by its name or
        // number, so "TABLEUNLOCK" and "3" name the same BoardingState.
        var args = method.GetParameters().Select(p => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, methodAndArg[1])
            : Convert.ChangeType(methodAndArg[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // A static method is invoked on null, an instance method on the found target.
        method.Invoke(method.IsStatic ? null : target, args);
    }

    /// <summary>
    /// The log view's entries and any red validation message, as the screens draw them.
    /// </summary>
    private static void PrintGui()
    {
        // Only lines marked "(red)" and buttons whose label starts with a digit are printed.
        foreach (var line in Host.GuiLines.Where(l => l.Contains("(red)") || (l.StartsWith("Button: ") && char.IsDigit(l[8]))))
            Console.WriteLine("    GUI " + line);
    }

    private static void PrintHud()
    {
        // Only x and z are printed, since movement happens on the ground plane.
        var p = Restaurant.Find<PlayerMovement>().transform.position;
        var dineIn = Restaurant.Find<DineInCustomerManager>();
        // Each open/locked or shown/hidden value is the activeSelf of the named object.
        Console.WriteLine($"HUD cash={Restaurant.CashText.text} mission=\"{Restaurant.MissionText.text}\"" +
                          $" table={(Restaurant.Named("Table").activeSelf ? "open" : "locked")} hr={(Restaurant.Named("HR").activeSelf ? "open" : "locked")}" +
                          $" soupMachine={(Restaurant.Named("SoupPivot").activeSelf ? "set up" : "not set up")}" +
                          $" waypoint={Restaurant.Find<WaypointMarker>().target?.name} arrow={(Restaurant.Named("Arrow").activeSelf ? "shown" : "hidden")}");
        // The belt value is the x offset of the conveyor material's texture. Workers are listed
        // only while active in the hierarchy.
        Console.WriteLine($"    player=({p.x:0.0}, {p.z:0.0}) carrying={Restaurant.Find<PlayerMovement>().GetComponent<StackingSystem>().stackingHandler.grabbables.Count}" +
                          $" pile={Restaurant.Find<CashGenerationSystem>().cashMade.Count} queue={dineIn.customers.Count}" +
                          $" seated={dineIn.sittingDineInCustomers.Count} eating={Restaurant.Find<DiningOrderManager>().eatingCustomers.Count}" +
                          $" cleanError={Restaurant.Find<DiningOrderManager>().cleanError.activeSelf} noSeatError={Restaurant.Named("NoSeatError").activeSelf}" +
                          $" doneFood={Restaurant.Named("DoneFood").GetComponent<StackingHandler>().grabbables.Count}" +
                          $" soups={Restaurant.Named("SoupStack").transform.childCount}{(Restaurant.Named("MaxText").activeInHierarchy ? " MAX" : "")} dirty={Restaurant.Named("DirtyStack").transform.childCount}" +
                          $" clean={Restaurant.Named("CleanStack").transform.childCount} belt={Restaurant.Named("Conveyor").GetComponent<Renderer>().material.mainTextureOffset.x:0.0}" +
                          $" cars at z=[{string.Join(", ", Restaurant.Find<DriveThruCustomerManager>().cars.Select(c => c.transform.position.z.ToString("0.0")))}]" +
                          $" workers={string.Join(",", Host.Objects.Select(o => o.GetComponent<WorkerSystem>()).Where(w => w != null && w.gameObject.activeInHierarchy).Select(w => $"({w.transform.position.x:0.0}, {w.transform.position.z:0.0}) carrying {w.GetComponent<StackingSystem>().GetStackedItemsCount()}"))}" +
                          $" dropCounter={Restaurant.Named("DropStack").GetComponent<StackingHandler>().grabbables.Count}" +
                          $" extraCash={Restaurant.Named("ExtraCash").transform.childCount}" +
                          $" panels=player:{Restaurant.Named("PlayerPanel").GetComponent<CanvasGroup>().alpha} worker:{Restaurant.Named("WorkerPanel").GetComponent<CanvasGroup>().alpha}" +
                          $" item={Restaurant.Named("ItemPrice").GetComponent<TextMeshProUGUI>().text} \"{Restaurant.Named("ItemLevel").GetComponent<TextMeshProUGUI>().text}\"" +
                          $" ticks={Restaurant.Named("ItemUpgrade").GetComponentsInChildren<UpgradeTick>().Count(t => t.transform.Find("Done").gameObject.activeSelf)}");
    }

    /// <summary>
    /// Parsed invariantly, so "0.5" reads the same on any machine.
    /// </summary>
    private static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
