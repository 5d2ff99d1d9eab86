/*
 * Describes one storyboard screen and links to the next one by name, resolved through MetaData and
 * cached. Showable decides whether the screen may appear, based on the heroes it requires.
 */
using System.Collections.Generic;

public class StoryBoardDefinition
{
    public string name;
    public string nextName;
    public string prefab;
    public List<string> requiredHeroes;
    public string text;
    public string text2;
    public string text3;
    public string text4;
    public string image;
    private StoryBoardDefinition _nextStoryBoardDefinition;
    public StoryBoardDefinition NextStoryBoardDefinition { get {
        return MetaData.Instance.storyBoardDefinitions.CachedValueForKey(ref this._nextStoryBoardDefinition, this.nextName, null);
    }}
    public bool Showable { get {
        // With no required heroes the storyboard can always be shown.
        if(this.requiredHeroes == null || this.requiredHeroes.Count == 0){
            return true;
        }
        foreach(string heroName in this.requiredHeroes){
            HeroDefinition hero = MetaData.Instance.heroDefinitions.ValueForKey(heroName, null);
            // Unknown hero names are ignored; any known required hero the user does not own hides
            // the storyboard.
            if(hero == null){
                continue;
            }
            if(User.Instance.OwnsHero(heroName)){
                continue;
            }
            return false;
        }
        return true;
    }}
}
