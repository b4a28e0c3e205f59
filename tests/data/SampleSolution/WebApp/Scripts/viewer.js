/* report viewer script, release 10 */
