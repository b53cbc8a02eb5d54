namespace InteractiveFiction.Model
{
    /// <summary>
    /// Chapter order is given by the comments, not by the numeric values.
    /// </summary>
    public enum SceneType
    {
       Study,                  //End Game
       DrawingRoom,            //Chapter 2 (Social)
       FoyerGreeting,          //Chapter 1 (Intro)
       FinalScene,
       GameOver,
       Congratulations,
    }
}
