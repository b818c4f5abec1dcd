/*
 * Supplies the numbers that drive enemy waves, coin drops, gacha draws and heart drops through
 * static methods whose only shared state is Unity's global random generator. Five lookup tables
 * map a wave from 1 to 40 to a fixed count for one enemy type. enemiesWaveBalancing builds a
 * wave's roster a different way, by spending a budget that grows with the wave on random picks.
 * The coin methods first decide whether a kill count triggers a drop and then how many coins it
 * gives. gatchaHeroBalancing and needsHeartWave each roll once per call, and no method must be
 * called before another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Has no fields or instance members, and every method reads only its arguments and the random
/// generator, so callers use the type name directly.
/// </summary>
public class gameBalancing
{
    // Waves balancing
    public static int enemyGunEasyWaveBalancing(int wave)
    {
        // The easy gunman table covers waves 1 to 40. Any other value, including 0 and negatives,
        // reaches default and comes back unchanged, so wave 41 gives 41 and wave 0 gives 0. Counts
        // peak at 4 on waves 2 and 27 and are 0 on waves 23 to 26 and 33 to 40.
        switch (wave)
        {
            case 1:
                return 2;
            case 2:
                return 4;
            case 3:
                return 2;
            case 4:
                return 2;
            case 5:
                return 3;
            case 6:
                return 2;
            case 7:
                return 2;
            case 8:
                return 2;
            case 9:
                return 2;
            case 10:
                return 1;
            case 11:
                return 2;
            case 12:
                return 2;
            case 13:
                return 1;
            case 14:
                return 2;
            case 15:
                return 1;
            case 16:
                return 2;
            case 17:
                return 1;
            case 18:
                return 2;
            case 19:
                return 1;
            case 20:
                return 1;
            case 21:
                return 1;
            case 22:
                return 1;
            case 23:
                return 0;
            case 24:
                return 0;
            case 25:
                return 0;
            case 26:
                return 0;
            case 27:
                return 4;
            case 28:
                return 3;
            case 29:
                return 3;
            case 30:
                return 2;
            case 31:
                return 1;
            case 32:
                return 1;
            case 33:
                return 0;
            case 34:
                return 0;
            case 35:
                return 0;
            case 36:
                return 0;
            case 37:
                return 0;
            case 38:
                return 0;
            case 39:
                return 0;
            case 40:
                return 0;
            default:
                return wave;
        }
    }
    /// <summary>
    /// The normal gunman count is 0 on waves 1 and 2 and reaches its maximum of 5 on waves 33 and
    /// 34. Out-of-range waves pass through unchanged, as in the easy table.
    /// </summary>
    public static int enemyGunNormalWaveBalancing(int wave)
    {
        switch (wave)
        {
            case 1:
                return 0;
            case 2:
                return 0;
            case 3:
                return 1;
            case 4:
                return 2;
            case 5:
                return 3;
            case 6:
                return 2;
            case 7:
                return 2;
            case 8:
                return 3;
            case 9:
                return 2;
            case 10:
                return 3;
            case 11:
                return 2;
            case 12:
                return 1;
            case 13:
                return 2;
            case 14:
                return 2;
            case 15:
                return 2;
            case 16:
                return 1;
            case 17:
                return 2;
            case 18:
                return 2;
            case 19:
                return 2;
            case 20:
                return 2;
            case 21:
                return 2;
            case 22:
                return 1;
            case 23:
                return 2;
            case 24:
                return 3;
            case 25:
                return 3;
            case 26:
                return 3;
            case 27:
                return 3;
            case 28:
                return 4;
            case 29:
                return 3;
            case 30:
                return 3;
            case 31:
                return 3;
            case 32:
                return 4;
            case 33:
                return 5;
            case 34:
                return 5;
            case 35:
                return 4;
            case 36:
                return 4;
            case 37:
                return 3;
            case 38:
                return 2;
            case 39:
                return 2;
            case 40:
                return 2;
            default:
                return wave;
        }
    }
    /// <summary>
    /// The hard gunman count is 0 for waves 1 to 8, reaches 5 on waves 35 and 38, and falls back to
    /// 3 at wave 40. Other waves are returned as given.
    /// </summary>
    public static int enemyGunHardWaveBalancing(int wave)
    {
        switch (wave)
        {
            case 1:
                return 0;
            case 2:
                return 0;
            case 3:
                return 0;
            case 4:
                return 0;
            case 5:
                return 0;
            case 6:
                return 0;
            case 7:
                return 0;
            case 8:
                return 0;
            case 9:
                return 1;
            case 10:
                return 2;
            case 11:
                return 3;
            case 12:
                return 2;
            case 13:
                return 2;
            case 14:
                return 3;
            case 15:
                return 2;
            case 16:
                return 3;
            case 17:
                return 3;
            case 18:
                return 3;
            case 19:
                return 4;
            case 20:
                return 4;
            case 21:
                return 3;
            case 22:
                return 4;
            case 23:
                return 4;
            case 24:
                return 4;
            case 25:
                return 3;
            case 26:
                return 3;
            case 27:
                return 3;
            case 28:
                return 3;
            case 29:
                return 4;
            case 30:
                return 4;
            case 31:
                return 4;
            case 32:
                return 4;
            case 33:
                return 4;
            case 34:
                return 4;
            case 35:
                return 5;
            case 36:
                return 4;
            case 37:
                return 4;
            case 38:
                return 5;
            case 39:
                return 4;
            case 40:
                return 3;
            default:
                return wave;
        }
    }
    /// <summary>
    /// The knife count stays 0 through wave 11 and climbs to 4 on waves 25 and 26. It drops to 2
    /// for waves 27 to 35 and ends at 6 on wave 40, the highest value in any of the five tables.
    /// </summary>
    public static int enemyKnifeWaveBalancing(int wave)
    {
        switch (wave)
        {
            case 1:
                return 0;
            case 2:
                return 0;
            case 3:
                return 0;
            case 4:
                return 0;
            case 5:
                return 0;
            case 6:
                return 0;
            case 7:
                return 0;
            case 8:
                return 0;
            case 9:
                return 0;
            case 10:
                return 0;
            case 11:
                return 0;
            case 12:
                return 1;
            case 13:
                return 1;
            case 14:
                return 1;
            case 15:
                return 2;
            case 16:
                return 2;
            case 17:
                return 2;
            case 18:
                return 2;
            case 19:
                return 2;
            case 20:
                return 2;
            case 21:
                return 3;
            case 22:
                return 3;
            case 23:
                return 3;
            case 24:
                return 3;
            case 25:
                return 4;
            case 26:
                return 4;
            case 27:
                return 2;
            case 28:
                return 2;
            case 29:
                return 2;
            case 30:
                return 2;
            case 31:
                return 2;
            case 32:
                return 2;
            case 33:
                return 2;
            case 34:
                return 2;
            case 35:
                return 2;
            case 36:
                return 3;
            case 37:
                return 4;
            case 38:
                return 4;
            case 39:
                return 5;
            case 40:
                return 6;
            default:
                return wave;
        }
    }
    /// <summary>
    /// The fire count is 0 for waves 1 to 5, has a single peak of 4 at wave 31, and holds at 3 from
    /// wave 32 to 40.
    /// </summary>
    public static int enemyFireWaveBalancing(int wave)
    {
        switch (wave)
        {
            case 1:
                return 0;
            case 2:
                return 0;
            case 3:
                return 0;
            case 4:
                return 0;
            case 5:
                return 0;
            case 6:
                return 1;
            case 7:
                return 2;
            case 8:
                return 2;
            case 9:
                return 2;
            case 10:
                return 3;
            case 11:
                return 2;
            case 12:
                return 2;
            case 13:
                return 2;
            case 14:
                return 1;
            case 15:
                return 2;
            case 16:
                return 2;
            case 17:
                return 2;
            case 18:
                return 2;
            case 19:
                return 2;
            case 20:
                return 3;
            case 21:
                return 3;
            case 22:
                return 3;
            case 23:
                return 3;
            case 24:
                return 2;
            case 25:
                return 2;
            case 26:
                return 2;
            case 27:
                return 2;
            case 28:
                return 2;
            case 29:
                return 2;
            case 30:
                return 3;
            case 31:
                return 4;
            case 32:
                return 3;
            case 33:
                return 3;
            case 34:
                return 3;
            case 35:
                return 3;
            case 36:
                return 3;
            case 37:
                return 3;
            case 38:
                return 3;
            case 39:
                return 3;
            case 40:
                return 3;
            default:
                return wave;
        }
    }
    public static Dictionary<string, int> enemiesWaveBalancing(int wave)
    {
        // A new dictionary is built on each call, so the caller owns it and changes to it do not
        // affect later calls.
        Dictionary<string, int> enemiesOnWave = new Dictionary<string, int>();
        // Each base count is added before the loop, so all five keys exist even when the loop adds
        // nothing. The starting roster is 0, 2, 3, 6 and 3.
        int gunmanEasyNumber = 0;
        enemiesOnWave.Add("gunmanEasy", gunmanEasyNumber);
        int gunmanNormalNumber = 2;
        enemiesOnWave.Add("gunmanNormal", gunmanNormalNumber);
        int gunmanHardNumber = 3;
        enemiesOnWave.Add("gunmanHard", gunmanHardNumber);
        int knifesManNumber = 6;
        enemiesOnWave.Add("knifesMan", knifesManNumber);
        int fireManNumber = 3;
        enemiesOnWave.Add("fireMan", fireManNumber);
        // The budget is 1125 plus 112.5 per wave. The float literal keeps the fraction, where
        // integer 1125/10 would give 112. For example, wave 4 gives 1125 + 450 = 1575.
        float waveBalancing = 1125 + (wave * (1125f/10));
        // diff starts at the base, so only the budget above 1125 is spent. A wave of 0 or below
        // leaves the budget at or under 1125, the loop never runs, and the base roster is
        // returned.
        float diff = 1125;
        // The check runs before each pick, so the last pick can overshoot the budget by up to its
        // cost. For example, wave 1 has a budget of 1237.5: a knife pick brings diff to 1211,
        // still below, and then an easy pick brings it to 1261, which ends the loop with two
        // enemies added.
        while (waveBalancing > diff)
        {
            // Unity's float Random.Range can return both ends, so 1.0 is possible and falls into
            // the final fire branch. Each type gets a band 0.2 wide.
            float type = UnityEngine.Random.Range(0f, 1f);
            // Each pick costs a different amount: easy 50, normal 64, hard 81, knife 86, fire 53.
            // Cheaper types therefore add more enemies for the same budget.
            if (type < 0.2f)
            {
                gunmanEasyNumber += 1;
                diff += 50;
                // Remove followed by Add replaces the stored count. Add alone would throw an
                // ArgumentException because the key already exists.
                enemiesOnWave.Remove("gunmanEasy");
                enemiesOnWave.Add("gunmanEasy", gunmanEasyNumber);
            }
            else if (0.2f <= type && type < 0.4f)
            {
                gunmanNormalNumber += 1;
                diff += 64;
                enemiesOnWave.Remove("gunmanNormal");
                enemiesOnWave.Add("gunmanNormal", gunmanNormalNumber);
            }
            else if (0.4f <= type && type < 0.6f)
            {
                gunmanHardNumber += 1;
                diff += 81;
                enemiesOnWave.Remove("gunmanHard");
                enemiesOnWave.Add("gunmanHard", gunmanHardNumber);
            }
            else if (0.6f <= type && type < 0.8f)
            {
                knifesManNumber += 1;
                diff += 86;
                enemiesOnWave.Remove("knifesMan");
                enemiesOnWave.Add("knifesMan", knifesManNumber);
            }
            else
            {
                fireManNumber += 1;
                diff += 53;
                enemiesOnWave.Remove("fireMan");
                enemiesOnWave.Add("fireMan", fireManNumber);
            }
        }
        // The counts come only from the random loop above and do not depend on the per-wave
        // tables.
        return enemiesOnWave;
    }

    // Coins wave balancing
    public static bool needsCoinWave(int wave,int enemiesKilled)
    {
        // The wave argument is not read. Any kill count that is a multiple of 4 returns true,
        // including 0, so 8 gives true and 9 gives false. C# % keeps the sign of the dividend, so
        // -4 also gives true.
        return (enemiesKilled % 4 == 0);
    }
    public static int coinWaveBalancing(int wave)
    {
        // Waves below 4, including 0 and negatives, return 0 without using a random roll.
        if (wave < 4){
            return 0;
        }else{
            // One roll serves every wave band below, and each band splits the 0 to 1 range by its
            // own thresholds.
            float difficulty = UnityEngine.Random.Range(0.0f, 1.0f);
            // 4 a 7 0 (50%) a 1 (50%)
            if (4 <= wave && wave <= 7){
                if (difficulty <= 0.50f){
                    return 0;
                }else{
                    return 1;
                }
            }else if(8 <= wave && wave <= 12){
                // The tests run in order, so a roll of exactly 0.33 returns 0 and exactly 0.66
                // returns 1. Anything above 0.66 up to 1.0 returns 2.
                if (difficulty <= 0.33f){
                    return 0; // 33.3%
                }else if (0.33f <= difficulty && difficulty <= 0.66f){
                    return 1; // 33.3%
                }else{
                    return 2; // 33.3%
                }
            }else{
                // Waves from 13 upward have no ceiling and use four bands. For example, a roll of
                // 0.6 skips the first two tests and returns 2.
                if (difficulty <= 0.25f){
                    return 0; // 25%
                }else if (0.25 <= difficulty && difficulty <= 0.50f){
                    return 1; // 25%
                }else if (0.50 <= difficulty && difficulty <= 0.75f){
                    return 2; // 25%
                }else{
                    return 3; // 25%
                }
            }
        }
    }
    //gacha balancing
    public static int gatchaHeroBalancing()
    {
        // The roll lies between 0 and 100 inclusive and is compared against cumulative thresholds.
        // That gives about 19.44% for 1, 18.33% for 2, 16.67% for 3, 14.44% for 4, 10% for 5,
        // 7.22% for 6, 6.11% for 7 and 4.44% for 8. For example, a roll of 50.0 passes 37.77 but
        // not 54.44 and returns 3.
        float type = UnityEngine.Random.Range(0.0f, 100.0f);
        // Each lower bound repeats the previous upper bound, so a roll equal to a threshold goes
        // to the lower result. For example, 19.44 returns 1.
        if (type <= 19.44){
            return 1;
        }
        else if (19.44 < type && type <= 37.77){
            return 2;
        }
        else if (37.77 < type && type <= 54.44){
            return 3;
        }
        else if (54.44 < type && type <= 68.88){
            return 4;
        }
        else if (68.88 < type && type <= 78.88){
            return 5;
        }
        else if (78.88 < type && type <= 86.10){
            return 6;
        }
        else if (86.10 < type && type <= 92.21){
            return 7;
        }
        else if (92.21 < type && type <= 96.65){
            return 8;
        }else{
            // Rolls above 96.65 up to 100 return 9, about 3.35% of draws, so results always fall
            // between 1 and 9.
            return 9;
        }
    }

    //health balancing
    public static bool needsHeartWave(int wave, int enemiesKilled)
    {
        // Returns true only when the wave is above 5 and at least one enemy is killed, and then
        // only on a coin flip. All other inputs return false without rolling.
        return (wave > 5 && enemiesKilled > 0) ? UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f : false;
    }
}
