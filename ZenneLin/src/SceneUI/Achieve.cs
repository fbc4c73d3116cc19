/*
 * Plays a cutscene: SceneUIOne builds a SceneUIView from a background, ten sprite layers and four
 * text views, then subscribes three start handlers and five finish handlers. The view calls its
 * start handlers on every tick, so each handler guards its work with a static flag that it clears
 * on first use and that a finish handler resets. Background threads handle the delays: narration
 * dialogs after 2.5 s, a one-by-one text reveal passed to the last dialog as its callback, a skip
 * prompt 5 s after the last text item shows, and a forced finish after 65 or 80 s.
 */
using ZenneLin.DialogBox.Core;
using ZenneLin.SceneUI.Layer;
using ZenneLin.SceneUI.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using TaleWorlds.MountAndBlade;
using TaleWorlds.Localization;
using TaleWorlds.ScreenSystem;

namespace ZenneLin.SceneUI
{
    public static class Achieve
    {
        /// <summary>
        /// Run-once guards for FadeOut, DialogLogic, Timing and AfterTextDsplay in that order; each
        /// is cleared when its method first acts and set back to true by SceneUIOne's finish
        /// handlers, so a later playback can run them again.
        /// </summary>
        static bool isOne = true;
        static bool isTwo = true;
        static bool isThree = true;
        static bool isFour = true;
        /// <summary>
        /// Sleeping threads started by FadeOut, AfterTextDsplay and Timing, kept so the last finish
        /// handler can abort any still waiting when the scene ends early.
        /// </summary>
        static List<Thread> ts = new List<Thread>();
        /// <summary>
        /// Reveals the items of every text view one after another. With yunxing true and isOne set,
        /// the loop body runs once. The counter i runs across all text views, so the first item
        /// appears after 420 ms, the second after 840 ms and the tenth after 4200 ms.
        /// </summary>
        private static void FadeOut(bool yunxing)
        {
            int i = 0;
            while (yunxing && isOne)
            {
                isOne = false;
                foreach (var textObject in SceneUIView.Current.TextObjectView)
                {
                    foreach (var item in textObject.Text)
                    {
                        // Copy the counter for this item; a lambda capturing i itself would read
                        // its final value, and every thread would wake at the same time.
                        int waitTime = ++i;
                        var thread = new Thread(() =>
                        {
                            Thread.Sleep(waitTime * 420);
                            item.SetIsDisplay(true);
                        });
                        thread.Start();
                        ts.Add(thread);
                    }
                }
            }            
        }
        /// <summary>
        /// Polled every tick as a start handler. Once the last item of the last text view is
        /// displayed, it waits 5 s on a thread and subscribes SkippableFunction2 to Start, so the
        /// next tick puts the view into its skippable state. Last() throws if there are no text
        /// views or the last one has no items.
        /// </summary>
        private static void AfterTextDsplay()
        {
            if (SceneUIView.Current.TextObjectView.Last().Text.Last().IsDisplay && isFour)
            {
                isFour = false;
                var skippableThread = new Thread(() =>
                {
                    Thread.Sleep(5000);
                    SceneUIView.Current.AddStart(SceneUIView.Current.SkippableFunction2);
                });
                skippableThread.Start();
                ts.Add(skippableThread);
            }
        }

        /// <summary>
        /// Caps playback length. Once per playback it starts a thread that sleeps 65 s when the
        /// language name contains "中文" and 80 s otherwise, then subscribes Skip to Start. On the
        /// next tick OnStart calls Skip, and OnFinish runs in that same tick whether or not the
        /// player clicked.
        /// </summary>
        private static void Timing()
        {
            while (isThree)
            {
                isThree = false;
                var thread = new Thread(() =>
                {
                    if (TaleWorlds.MountAndBlade.BannerlordConfig.Language.Contains("中文"))
                    {
                        Thread.Sleep(65000);
                    }
                    else
                    {
                        Thread.Sleep(80000);
                    }
                    SceneUIView.Current.AddStart(SceneUIView.Current.Skip);
                });
                thread.Start();
                ts.Add(thread);
            }
        }
        /// <summary>
        /// Once per playback, after 2.5 s on a thread, queues the four narration boxes in order;
        /// only the fourth passes FadeOut as its callback.
        /// </summary>
        private static void DialogLogic()
        {
            while (isTwo)
            {
                isTwo = false;
                var DialogLogicThread = new Thread(() =>
                {
                    Thread.Sleep(2500);
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strFullScreenSceneUISystem1001}The vibration of the earth in the distance was getting closer and closer, until a figure was shown from behind the hillside. Sunlight poured from the foot of the hillside to the top of the hillside, until the figure."));
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strFullScreenSceneUISystem1002}White steeds, silver vests, and golden horse helmets, with red feathers gently shaking with the wind. The huge figure on the horse finally appeared with the sun. The silver armor, silver helmet and huge spear in the hand were enough to make anyone afraid."));
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strFullScreenSceneUISystem1003}The man on the horse raised his spear high, as if he had given the order to charge from his mouth. Then countless silver cavalry rushed out from behind the uphill slope and went straight to the slave regiment."));
                    DialogBoxEvent.AddDialogBox(new TextObject("{=strFullScreenSceneUISystem1004}With the cavalry charging, the troops of both sides quickly formed a regiment. At the beginning, the war was crushed by the cavalry, but the slave regiment still showed a certain combat power and constantly organized a counterattack. But this group of fully armed knights are not only well equipped, but also extremely powerful in combat skills, team cooperation, formation, etc."), 0, null, "", FadeOut);
                });
                DialogLogicThread.Start();                             
            }
            
        }
        /// <summary>
        /// 动画播放器
        /// 激活码：SceneUIOne();
        /// </summary>
        public static void SceneUIOne(Action action = null)
        {
            // When action is null, OnFinish opens the default map conversation instead of calling
            // it.
            SceneUIView sceneUIView = new SceneUIView { FinishAction = action };
            // The constructor subscribes SkippableFunction, which needs a timer that is never set
            // here; with it removed, this scene reaches the skippable state only through
            // AfterTextDsplay.
            sceneUIView.Start -= sceneUIView.SkippableFunction;
            BackgroundView backgroundView = new BackgroundView();
            TextObjectView textObject1 = new TextObjectView();
            TextObjectView textObject2 = new TextObjectView();
            TextObjectView textObject3 = new TextObjectView();
            TextObjectView textObject4 = new TextObjectView();
            backgroundView.SetPngName("ui_background_1");
            DynamicView path15 = new DynamicView();
            DynamicView path16 = new DynamicView();
            DynamicView path17 = new DynamicView();
            DynamicView path23 = new DynamicView();
            DynamicView path24 = new DynamicView();
            DynamicView path25 = new DynamicView();
            DynamicView path26 = new DynamicView();
            DynamicView path27 = new DynamicView();
            DynamicView path28 = new DynamicView();
            DynamicView path29 = new DynamicView();
            TextObject url10 = new TextObject(("{=strFullScreenSceneUISystem1005}Ants cause trouble and heaven also hurts"));
            TextObject url12 = new TextObject(("{=strFullScreenSceneUISystem1006}Zaltavo Knight shows and the wind flies"));
            TextObject url14 = new TextObject(("{=strFullScreenSceneUISystem1007}The silver lance spins a hundred times"));
            TextObject url16 = new TextObject(("{=strFullScreenSceneUISystem1008}Save everyone, and bring the light to night!"));
            TextObject skippableText = new TextObject(("{=strFullScreenSceneUISystem1009}Left click to continue"));
            // Chinese text is laid out vertically in columns 58 units apart (x 230 to 404) with
            // alternating y 85 and 161. Other languages use horizontal lines stepped 30 units down
            // and mostly 30 right.
            if (TaleWorlds.MountAndBlade.BannerlordConfig.Language.Contains("中文"))
            {
                textObject1.SetIsVerticalBottomToTop(true).SetText(url10.ToString()).SetX(230).SetY(85).SetIsDisplay(true);
                textObject2.SetIsVerticalBottomToTop(true).SetText(url12.ToString()).SetX(288).SetY(161).SetIsDisplay(true);
                textObject3.SetIsVerticalBottomToTop(true).SetText(url14.ToString()).SetX(346).SetY(85).SetIsDisplay(true);
                textObject4.SetIsVerticalBottomToTop(true).SetText(url16.ToString()).SetX(404).SetY(161).SetIsDisplay(true);
            }
            else
            {
                textObject1.SetIsVerticalBottomToTop(false).SetText(url10.ToString()).SetX(180).SetY(60).SetIsDisplay(true);
                textObject2.SetIsVerticalBottomToTop(false).SetText(url12.ToString()).SetX(210).SetY(90).SetIsDisplay(true);
                textObject3.SetIsVerticalBottomToTop(false).SetText(url14.ToString()).SetX(240).SetY(120).SetIsDisplay(true);
                textObject4.SetIsVerticalBottomToTop(false).SetText(url16.ToString()).SetX(260).SetY(150).SetIsDisplay(true);
            }
            //骑兵
            path15.SetPngName("cavalry_1").SetPngWidth(588).SetPngHeight(904)
                .SetX(500).SetSlopeAndOffsetDegree(0.25f, 25);
            path16.SetPngName("cavalry_2").SetPngWidth(363).SetPngHeight(446)
                .SetX(963).SetY(433).SetSlopeAndOffsetDegree(0.25f, 25).SetReverseMove(true);
            path17.SetPngName("cavalry_3").SetPngWidth(999).SetPngHeight(486)
                .SetX(640).SetY(593).SetSlopeAndOffsetDegree(0.25f, 25).SetReverseMove(true);
            path23.SetPngName("grass_1").SetPngWidth(1920).SetPngHeight(1080);

            path24.SetPngName("grass_5").SetPngWidth(1920).SetPngHeight(878)
                .SetY(201);
            path25.SetPngName("ui_background_3").SetPngWidth(1920).SetPngHeight(983);
            path26.SetPngName("grass_2").SetPngWidth(1208).SetPngHeight(771)
                .SetX(-198).SetY(309).SetSlopeAndOffsetDegree(0.25f, 25).SetReverseMove(true);
            path27.SetPngName("grass_3").SetPngWidth(1092).SetPngHeight(387)
                .SetX(-197).SetY(692).SetSlopeAndOffsetDegree(0.25f, 25);
            path28.SetPngName("flower_1").SetPngWidth(1100).SetPngHeight(225)
                .SetX(676).SetY(854);
            path29.SetPngName("grass_4").SetPngWidth(1603).SetPngHeight(340)
                .SetX(316).SetY(740);
            // Dynamic views enter the bound list in this order, ui_background_3 first and grass_1
            // last. The start handlers run each tick as DialogLogic, Timing, AfterTextDsplay. The
            // thread aborts run after the four flag resets.
            sceneUIView.SetBackgroundView(backgroundView).AddDynamicView(path25).AddDynamicView(path17).AddDynamicView(path24).AddDynamicView(path16)
                .AddDynamicView(path15).AddDynamicView(path28).AddDynamicView(path29).AddDynamicView(path27).AddDynamicView(path26)
                .AddDynamicView(path23).AddTextObjectView(textObject1).AddTextObjectView(textObject2).AddTextObjectView(textObject3).AddTextObjectView(textObject4)
                .SetSkippableText(skippableText.ToString()).AddStart(DialogLogic).AddStart(Timing).AddStart(AfterTextDsplay)
                .AddFinish(() => isOne = true).AddFinish(() => isTwo = true).AddFinish(() => isThree = true).AddFinish(() => isFour = true)
                .AddFinish(() => ts.ForEach(x => x.Abort()));
            // The manager loads the SceneUI movie bound to this view and registers a disable
            // request on the active game state; OnFinish later removes this same layer through
            // SceneUIManager.Current.
            ScreenManager.AddGlobalLayer(new SceneUIManager(sceneUIView), false);
        }
    }
}
