/// <summary>A menu screen that MenuController shows and hides; each returns its transition time.</summary>
public interface IPane
{
    float Show();
    float Hide();
}

/// <summary>Tapped through Clicker; returns how long further clicks stay locked.</summary>
public interface IClickable
{
    float Clicked();
}

/// <summary>The mission's intro and outro cutscenes; each returns its length in seconds.</summary>
public interface IIntroOutro
{
    float Intro();
    float Outro();
    void Skip();
}

/// <summary>Marks a destructible object that GameController tracks and clears at the mission's end.</summary>
public interface IShootingDown
{
}
