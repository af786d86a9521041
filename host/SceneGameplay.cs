using UnityEngine;

public static partial class Scenes
{
    static GameController BuildGameplay()
    {
        GameController game = Make<GameController>("Game");
        game.ui = Make<GameUI>("GameUI", game.transform);
        game.levelGenerator = Make<LevelGenerator>("LevelGenerator", game.transform);
        game.collector = Make<Collector>("Collector", game.transform);
        for (int i = 0; i < 4; i++)
        {
            game.collector.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        }
        Transform[] mapHolders = new Transform[Controller.TOTAL_MODE];
        for (int mode = 0; mode < mapHolders.Length; mode++)
        {
            mapHolders[mode] = Obj("Maps " + (GameMode)mode, game.levelGenerator.transform).transform;
        }
        Set(game.levelGenerator, "mapHolders", mapHolders);
        BuildMaps(mapHolders);
        return game;
    }

    static partial void BuildMaps(Transform[] mapHolders);
}
