/*
 * Builds the gameplay hierarchy under a root "Game" object. The controller, its UI, level
 * generator, tagged collector and slicer become its children. One map holder per game mode is
 * created and stored on the level generator for BuildMaps to read back later.
 */
using UnityEngine;

public static partial class Scenes
{
    static GameController BuildGameplay()
    {
        GameController game = Make<GameController>("Game");
        game.ui = Make<GameUI>("GameUI", game.transform);
        game.levelGenerator = Make<LevelGenerator>("LevelGenerator", game.transform);
        game.collector = Make<Collector>("Collector", game.transform);
        game.collector.tag = "Collector";
        Make<Slicer2DLinearController>("Slicer", game.transform);
        game.ui.startPosPointer = Make<SpriteRenderer>("StartPointer", game.transform, false).transform;
        game.ui.endPosPointer = Make<SpriteRenderer>("EndPointer", game.transform, false).transform;
        Set(game.ui, "totalMassText", Make<UnityEngine.UI.Text>("totalMassText", game.ui.transform));
        // Find succeeds here because the text object was just created under the UI transform with
        // exactly that name.
        Make<UnityEngine.UI.Image>("Icon", game.ui.transform.Find("totalMassText"));
        for (int i = 0; i < 4; i++)
        {
            game.collector.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        }
        Transform[] mapHolders = new Transform[Controller.TOTAL_MODE];
        for (int mode = 0; mode < mapHolders.Length; mode++)
        {
            // Holders are named after the enum value, so mode 1 gives "Maps hardest".
            mapHolders[mode] = Obj("Maps " + (GameMode)mode, game.levelGenerator.transform).transform;
        }
        Set(game.levelGenerator, "mapHolders", mapHolders);
        return game;
    }
}
