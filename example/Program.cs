// The example host: plays Unity's part. It registers the scenes, loads the Title, then reads one step a
// line from standard input and prints the screen as text after each; see the README for the steps.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Load("Title");
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            if (!Apply(line)) continue;
            Console.Write(Status());
            // The notices' animation ends with DestroyMe: each notice shows in one status block.
            foreach (var notice in Object.FindObjectsOfType<Destroyable>()) notice.DestroyMe();
        }
    }

    // "type <text>" fills the end screen's name field, "click <button>" presses a button of its score
    // panel, and "<frames> [Axis=value] [Button]..." holds those for that many frames at 1/60 s. Blank
    // lines and comments (#) are no step.
    public static bool Apply(string line)
    {
        if (line.Trim().Length == 0 || line.StartsWith("#")) return false;
        var words = line.Trim().Split(' ', 2);
        var end = Scenes.endGame;
        if (words[0] == "type" && end && end.nameField.gameObject.activeInHierarchy)
            end.nameField.text = words.Length > 1 ? words[1] : "";
        else if (words[0] == "click" && end && end.panelSendScore.activeInHierarchy)
        {
            if (words[1] == "submit" && end.buttonSubmit.activeInHierarchy) end.SendScore();
            if (words[1] == "cancel" && end.buttonCancel.activeInHierarchy) end.CancelScore();
        }
        else if (int.TryParse(words[0], out var frames))
        {
            Input.ResetInputAxes();
            foreach (var held in words.Skip(1).SelectMany(w => w.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                var pair = held.Split('=');
                Input.held[pair[0]] = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1;
            }
            for (int i = 0; i < frames && Application.isPlaying; i++) Engine.Step();
        }
        else Console.WriteLine("? " + line);
        return true;
    }

    public static string Status()
    {
        var s = new StringBuilder(FormattableString.Invariant($"== {SceneManager.GetActiveScene().name}  t={Time.time:0.00}s\n"));
        var gm = GManager.instance;
        if (gm)
        {
            var hero = gm.hero.transform.position;
            s.Append(FormattableString.Invariant($"hero ({hero.x:0.00}, {hero.y:0.00}) hidden={gm.hero.GetComponent<CharController>().isHidden}\n"));
            s.Append(FormattableString.Invariant($"gold {gm.gold}  houses {gm.houseTheft}  felony {gm.felony}  followers {gm.follower}  touchingGuard {gm.touchingGuard}  gameOver {gm.gameOver}  timePlayed {gm.timePlayed:0.0}\n"));
        }
        foreach (var text in Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.color.a > 0 && t.text.Length > 0))
            s.Append($"text {text.gameObject.name}: {text.text}\n");
        foreach (var image in Object.FindObjectsOfType<Image>().Where(i => i.enabled && i.color.a > 0 && i.sprite))
            s.Append($"image {image.gameObject.name}: {image.sprite.name}\n");
        return s.ToString();
    }
}
