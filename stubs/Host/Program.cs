// Stand-in for the Android host (MainActivity/MainApplication): runs the app on this machine and shows
// the current page as text. Commands, one a line: N (tap element N), N text (type into or set element N),
// go ROUTE, back, quit. A two-button alert waits for y or n.
using Host;

var host = new AppHost();
var screen = new TextScreen(host);
TaskCompletionSource<bool> question = null;
host.OnAlert = args =>
{
    var twoButtons = args.Accept != null && args.Cancel != null;
    Console.WriteLine($"== Alert: {args.Title}\n   {args.Message}\n   [{args.Accept ?? args.Cancel}]" + (twoButtons ? $" [{args.Cancel}]  (y/n)" : ""));
    if (!twoButtons)
        return Task.FromResult(false);
    question = new TaskCompletionSource<bool>();
    return question.Task;
};
host.Start();
screen.Show();

string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0)
        continue;
    if (question != null && (line == "y" || line == "n"))
    {
        var answered = question;
        question = null;
        answered.SetResult(line == "y");
    }
    else if (line == "quit")
        break;
    else
        Console.WriteLine(screen.Command(line));
    screen.Show();
}
