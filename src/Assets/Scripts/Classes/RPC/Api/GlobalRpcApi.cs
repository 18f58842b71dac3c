/*
 * Extension methods on the client Net object that send global requests, one RPC per method, each
 * keyed by a GlobalRpc value cast to a byte and followed by its arguments wrapped in serializers.
 * Collections are turned into wire forms before sending: enum-keyed dictionaries become byte-keyed
 * ones, lists go into ObjectArraySerializer, and the raid monster map is flattened into a run of
 * integers. The methods hold no state and can be called in any order. The receiver must read each
 * message's arguments in the same order and with the same types as they are written here.
 */
using System.Collections.Generic;
using PNet;
using PNetC;
using UnityEngine;
using ERpc = MelroLor.Rpc.GlobalRpc;

namespace MelroLor.Rpc.Api
{
    public static class GlobalRpcApi
    {
        public static void SendUpdateResources(this Net net, ResourcesManager resources)
        {
            // ResourcesManager is passed to RPC as the serializable argument itself, with no
            // wrapper around it.
            net.RPC((byte)ERpc.UpdateResources, resources);
        }

        public static void SendUpdateTypeLevels(this Net net, Dictionary<EResearchType, byte> typeLevels)
        {
            // Rebuilds the levels with byte keys because a DictionarySerializer<byte, byte> is
            // what gets sent. Each EResearchType key is cast to byte, so a map {typeA: 3} goes out
            // as {(byte)typeA: 3}, under the UpdateLevelTypes id.
            var dictionary = new Dictionary<byte, byte>();
            foreach (var pair in typeLevels)
                dictionary.Add((byte) pair.Key, pair.Value);

            net.RPC((byte) ERpc.UpdateLevelTypes, new DictionarySerializer<byte, byte>(dictionary));
        }

        public static void SendUpdateBotDungeonsInfo(this Net net, List<BotInfo> botDungeons)
        {
            // The whole bot list travels as a single ObjectArraySerializer argument rather than
            // one argument per bot.
            net.RPC((byte) ERpc.UpdateBotDungeonsInfo, new ObjectArraySerializer<BotInfo>(botDungeons));
        }

        public static void SendDestroyEquipItem(this Net net, int itemId)
        {
            net.RPC((byte) ERpc.DestroyEquipItem, new IntSerializer(itemId));
        }

        public static void SendWearItem(this Net net, int itemId)
        {
            net.RPC((byte) ERpc.WearItem, new IntSerializer(itemId));
        }

        public static void SendUndressItem(this Net net, int itemId)
        {
            net.RPC((byte) ERpc.UndressItem, new IntSerializer(itemId));
        }

        public static void SendMoveSurplusItem(this Net net, int itemId)
        {
            net.RPC((byte) ERpc.MoveSurplusItem, new IntSerializer(itemId));
        }

        public static void SendUnlockInventorySlot(this Net net)
        {
            // Carries no payload: the RPC id alone is the request, as in every other parameterless
            // sender here.
            net.RPC((byte) ERpc.UnlockInventorySlot);
        }


        public static void SendNetworkInitialized(this Net net)
        {
            net.RPC((byte) ERpc.NetworkInitialized);
        }

        public static void SendBuildRoom(this Net net, byte objectType, int x, int y,
            bool usePremiumResource, int objectKey)
        {
            // Arguments go out in this fixed order: object type byte, x, y, premium flag, object
            // key. The receiver must read them in the same order.
            net.RPC((byte) ERpc.BuildRoom, new ByteSerializer(objectType), new IntSerializer(x), new IntSerializer(y),
                new BoolSerializer(usePremiumResource), new IntSerializer(objectKey));
        }

        public static void SendUserInitialization(this Net net, string deviceId, bool isTutorial, bool firstConnection)
        {
            net.RPC((byte) ERpc.UserInitialization, new StringSerializer(deviceId), new BoolSerializer(isTutorial),
                new BoolSerializer(firstConnection));
        }

        public static void SendUpdatePositions(this Net net, List<ObjectCoordinatesInfo> coordinates)
        {
            // Copies the coordinates into an INetSerializable array, which compiles only because
            // ObjectCoordinatesInfo is INetSerializable. The array is handed to RPC in place of
            // separate arguments instead of being wrapped in ObjectArraySerializer, and an empty
            // list gives an empty array.
            var list = new INetSerializable[coordinates.Count];
            for (int i = 0, cnt = list.Length; i < cnt; i++)
            {
                list[i] = coordinates[i];
            }

            net.RPC((byte) ERpc.UpdatePositions, list);
        }

        public static void SendUpdateCharacterState(this Net net, PlayerCharacterState playerState)
        {
            net.RPC((byte) ERpc.UpdateCharacterState, playerState);
        }

        public static void SendStartUpgradePlayerCharacter(this Net net, bool usePremiumCurrency)
        {
            net.RPC((byte) ERpc.StartUpgradePlayerCharacter, new BoolSerializer(usePremiumCurrency));
        }

        public static void SendFinishNowUpgradePlayerCharacter(this Net net)
        {
            net.RPC((byte) ERpc.FinishNowUpgradePlayerCharacter);
        }


        /// <summary>
        /// When omitted, usePremiumCurrency is false and botId is -1; all three values are sent
        /// either way.
        /// </summary>
        public static void SendGoToRaid(this Net net, bool selfTest, bool usePremiumCurrency=false, int botId=-1)
        {
            net.RPC((byte) ERpc.GoToRaid, new BoolSerializer(selfTest), new BoolSerializer(usePremiumCurrency),
                new IntSerializer(botId));
        }

        public static void SendGoToFarm(this Net net)
        {
            net.RPC((byte) ERpc.GoToFarm);
        }

        public static void SendRaidSurrender(this Net net)
        {
            net.RPC((byte) ERpc.RaidSurrender);
        }

        public static void SendTimerStarted(this Net net, long endTime, bool isRaidStarted)
        {
            net.RPC((byte) ERpc.TimerStarted, new LongSerializer(endTime), new BoolSerializer(isRaidStarted));
        }

        public static void SendRaidFinished(this Net net, long spentTime, int totalLootedPaper, int totalLootedPaint,
            int starsAmount, int medalsAmount, int finalProgress, int xpAmount, int totalDamageGot, List<EquipItem> lootedItems)
        {
            // Sends eight scalar results in this order: spent time as a long, then seven ints. The
            // looted items come last, as one array argument.
            net.RPC((byte) ERpc.RaidFinished, new LongSerializer(spentTime), new IntSerializer(totalLootedPaper),
                new IntSerializer(totalLootedPaint), new IntSerializer(starsAmount), new IntSerializer(medalsAmount),
                new IntSerializer(finalProgress), new IntSerializer(xpAmount), new IntSerializer(totalDamageGot),
                new ObjectArraySerializer<EquipItem>(lootedItems));
        }

        public static void SendCommitAttack(this Net net)
        {
            net.RPC((byte) ERpc.CommitAttack);
        }

        public static void SendJumpOutFinished(this Net net)
        {
            net.RPC((byte) ERpc.JumpOutFinished);
        }

        public static void SendFindNextEnemy(this Net net, bool usePremiumCurrency)
        {
            net.RPC((byte) ERpc.FindNextEnemy, new BoolSerializer(usePremiumCurrency));
        }

        public static void SendFindNextResume(this Net net, bool usePremiumCurrency)
        {
            net.RPC((byte) ERpc.FindNextResume, new BoolSerializer(usePremiumCurrency));
        }

        public static void SendLootUpdated(this Net net, int totalLootedPaper, int totalLootedPaint)
        {
            net.RPC((byte) ERpc.LootUpdated, new IntSerializer(totalLootedPaper), new IntSerializer(totalLootedPaint));
        }

        public static void SendDelayLoad(this Net net, long lockEndTime)
        {
            net.RPC((byte) ERpc.DelayLoad, new LongSerializer(lockEndTime));
        }

        public static void SendDelayRaidingFinished(this Net net)
        {
            net.RPC((byte) ERpc.DelayRaidingFinished);
        }

        public static void SendShowAvailableRaidActions(this Net net, int availablePaperLoot, int availablePaintLoot,
            int availableMedalsGain, int availableMedalsLoss, bool selfTest, bool botDungeon, string defenderName, Dictionary<EDungeonObjectType, int[]> monsters)
        {
            // Flattens the monster map into triples of integers: key, Value[0], Value[1]. For
            // {typeA: [4, 2], typeB: [1, 0]} the list holds typeA, 4, 2, typeB, 1, 0, with a
            // capacity of Count*3 = 6. Each value array needs at least two elements or the
            // indexing throws, and any extra elements are not sent. Triples follow the
            // dictionary's enumeration order.
            var monstersList = new List<IntSerializer>(monsters.Count*3);
            foreach (var pair in monsters)
            {
                // The key is cast to byte before widening to int, so it goes out as its byte
                // value.
                monstersList.Add(new IntSerializer((byte)pair.Key));
                monstersList.Add(new IntSerializer(pair.Value[0]));
                monstersList.Add(new IntSerializer(pair.Value[1]));
            }

            // Seven scalar arguments come first, and the flattened monster list comes last as one
            // ObjectArraySerializer.
            net.RPC((byte) ERpc.ShowAvailableRaidActions, new IntSerializer(availablePaperLoot),
                new IntSerializer(availablePaintLoot), new IntSerializer(availableMedalsGain),
                new IntSerializer(availableMedalsLoss), new BoolSerializer(selfTest), new BoolSerializer(botDungeon),
                new StringSerializer(defenderName), new ObjectArraySerializer<IntSerializer>(monstersList));
        }

        public static void SendShowMessageBox(this Net net, string message)
        {
            net.RPC((byte)ERpc.ShowMessageBox, new StringSerializer(message));
        }

        public static void SendSendConfigFile(this Net net, Dictionary<string, string> fileHashes)
        {
            // StringDictionarySerializer copies fileHashes in its constructor, so changes made to
            // the caller's dictionary after this point do not reach the copy.
            net.RPC((byte)ERpc.SendConfigFile, new StringDictionarySerializer(fileHashes));
        }

        public static void SendProgressUpdated(this Net net, byte finalProgress, byte starsAmount)
        {
            // Both values are bytes here, whereas RaidFinished sends finalProgress and starsAmount
            // as ints.
            net.RPC((byte) ERpc.ProgressUpdated, new ByteSerializer(finalProgress), new ByteSerializer(starsAmount));
        }

        public static void SendCancelUpgradePlayerCharacter(this Net net)
        {
            net.RPC((byte)ERpc.CancelUpgradePlayerCharacter);
        }

        public static void SendStartTutorial(this Net net, bool start)
        {
            net.RPC((byte)ERpc.StartTutorial, new BoolSerializer(start));
        }

        public static void SendFinishTutorial(this Net net, string userName)
        {
            net.RPC((byte)ERpc.FinishTutorial, new StringSerializer(userName));
        }

        public static void SendResetUserData(this Net net)
        {
            net.RPC((byte) ERpc.ResetUserData);
        }

        public static void SendAddPremiumCurrency(this Net net, string purchaseId, string receipt)
        {
            // The purchase id and the receipt go out as two strings, in that order.
            net.RPC((byte) ERpc.AddPremiumCurrency, new StringSerializer(purchaseId), new StringSerializer(receipt));
        }

        public static void SendPurchaseCurrencyFailed(this Net net, string response)
        {
            net.RPC((byte) ERpc.PurchaseCurrencyFailed, new StringSerializer(response));
        }

        public static void SendAddBattleLogItem(this Net net, BattleLogEntry entry)
        {
            net.RPC((byte) ERpc.AddBattleLogItem, entry);
        }

        public static void SendLeaderboardList(this Net net, List<LeaderboardEntry> list)
        {
            net.RPC((byte) ERpc.LeaderboardList, new ObjectArraySerializer<LeaderboardEntry>(list));
        }

        public static void SendDailyReward(this Net net, int level)
        {
            // Sent under the DailyRewardInfo id, with the level as an int.
            net.RPC((byte)ERpc.DailyRewardInfo, new IntSerializer(level));
        }

        public static void SendInputTimedOut(this Net net)
        {
            net.RPC((byte)ERpc.InputTimedOut);
        }

        public static void SendClaimReward(this Net net, string questKey)
        {
            net.RPC((byte)ERpc.ClaimReward, new StringSerializer(questKey));
        }
    }
}
